/*
 * Sells one non-consumable product through Unity IAP and mirrors its ownership in the menu.
 * Ownership lives in the PlayerPrefs key pack3, which ProcessPurchase sets to 1 and Pack3Check
 * reads to show or hide the purchase objects. The store controller and extension provider are
 * static, so once initialised they are shared by every instance and reused when the component
 * starts again. Buying goes through BuyPackage3 and BuyProductID, then ends in the store's
 * asynchronous callback ProcessPurchase or OnPurchaseFailed.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.UI;

public class IAPManager : MonoBehaviour, IStoreListener
{
    public MLvls mLvlSc;

    public static string package3 = "package3";

    public GameObject Packg3;
    public GameObject BuyPackg3;

    public Button p3f;

    /// <summary>
    /// Both are assigned together in OnInitialized and stay null until the store reports success.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    private int pac3;

    private static Action<bool> lg;

    #region Start/Check

    private void Start()
    {
        //IAP
        Pack3Check();
        if (m_StoreController == null)
        {
            InitializePurchasing(); // Initializing in-app purchasing
        }
    }
    /// <summary>
    /// GetInt returns 0 for a missing key, so a fresh install counts as not bought. Each branch
    /// only deactivates one object and never reactivates the other.
    /// </summary>
    private void Pack3Check()
    {
        //PACKAGE 3
        pac3 = PlayerPrefs.GetInt("pack3");
        if (pac3 == 1) //BOUGHT?
        {
            BuyPackg3.SetActive(false);
            p3f.interactable = true;
        }
        else
        {
            Packg3.SetActive(false); //BOUGHT? 
        }
    }
    #endregion

        #region IntialisingFunctions

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Registers the single product id as non-consumable. UnityPurchasing.Initialize reports
        // back through OnInitialized or OnInitializeFailed.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // IAP's
        builder.AddProduct(package3, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Checking store initialization
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    #endregion

    #region BuyFunctions

    public void BuyPackage3()
    {
        // When the store is not ready, the purchase is not queued: IapText(0) is shown and the
        // player must press again after initialisation completes. Initialisation is retried only
        // while the controller is still null.
        if (!IsInitialized()) //Checking initialization result
        {
            mLvlSc.IapText(0); // Error message - no internet
            if (m_StoreController == null)
            {
                InitializePurchasing(); // Initializing in-app purchasing
            }
        }
        else
        {
            BuyProductID(package3); // Buying package 3
        }
    }

    private void BuyProductID(string productId)
    {
        // Buy the product, initiating the purchase flow
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            // WithID gives null for an id not in the catalogue. Both that case and an unavailable
            // product end in a log only, with no message to the player.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product); // Service event
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise fallback.
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            mLvlSc.IapText(0);
        }
    }


    // Restore purchases 
    public void RestorePurchases()
    {
        // Restoring is attempted only on iOS and macOS players, and the callback itself only logs
        // the boolean result.
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
            Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

            });

        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    #endregion

    #region PurchaseFunctions

    // Initializing in-app purchasing
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Matches the id ordinally. Any other id is ignored yet still returned as Complete, which
        // tells the store the transaction is finished. For package3 the key is written first and
        // Packg3 is forced active, then Pack3Check hides BuyPackg3 and enables p3f.
        if (String.Equals(args.purchasedProduct.definition.id, package3, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("pack3", 1);
            pac3 = 1;
            Packg3.SetActive(true); //BOUGHT? 
            Pack3Check();
            Debug.Log("You bought pack3!!");
            mLvlSc.IapText(2);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        // Re-reads the stored flag so the buttons match recorded ownership after a failed or
        // cancelled purchase.
        Pack3Check(); 
        
}
    #endregion

}

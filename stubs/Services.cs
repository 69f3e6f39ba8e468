// Stand-ins for the sign-in service (UnityEngine.Social, UnityEngine.SocialPlatforms) and the store
// (UnityEngine.Purchasing). No network: nobody is signed in until the host calls Authenticate, and
// achievement reports are only recorded. The store initialises with the products it is given and
// answers every purchase unpaid; only a test's own call to PayForTest makes it pay.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class User : ILocalUser
		{
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback) => callback(authenticated = true);
		}
		public static ILocalUser localUser { get; private set; } = new User();
		public static readonly List<string> reported = new List<string>();
		public static void ReportProgress(string id, double progress, Action<bool> callback)
		{
			// Unity hands the progress value to the active social platform; this stub ignores it,
			// records only the id and always answers the callback with true.
			reported.Add(id);
			callback(true);
		}
		internal static void Reset()
		{
			localUser = new User();
			reported.Clear();
		}
	}
}

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}
	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}
	public interface IStoreExtension { }
	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}
	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class ProductDefinition
	{
		public string id, storeSpecificId;
	}
	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true;
	}
	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();
		public Product WithID(string id) => all.Find(p => p.definition.id == id);
	}
	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection();
		public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		static bool pays, fails;
		/// <summary>For tests only: the next purchases are paid, or initialisation fails.</summary>
		public static void PayForTest(bool pay, bool failInit = false) { pays = pay; fails = failInit; }
		internal static void Reset() => PayForTest(false);

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// Unity's purchasing service calls the listener later, once the store replies, but
			// here OnInitialized or OnInitializeFailed runs before Initialize returns, and
			// AddProduct has already dropped the product types.
			if (fails) listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
			else
			{
				Store s = new Store { listener = listener, products = builder.products };
				listener.OnInitialized(s, s);
			}
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			internal IStoreListener listener;
			public ProductCollection products { get; internal set; }
			public void InitiatePurchase(Product p)
			{
				// Unity reports a purchase's outcome after the store's checkout, but here the
				// listener is called inside InitiatePurchase and ProcessPurchase's return value is
				// ignored.
				if (pays) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
				else listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
			}
			public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
			// Nothing was bought through Apple here, so nothing comes back.
			public void RestoreTransactions(Action<bool> callback) => callback(true);
		}
	}
}

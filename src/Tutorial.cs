using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_PURCHASING
using UnityEngine.Purchasing;
#endif
public class Tutorial : MonoBehaviour
{
    //Ana image lar
    public Image[] bimas;
    public Slider blues;
    public GameObject[] tutos;
    public Text ttext;
    int Langua;
    float bv;
    int sec;

    void Start()
    {
        Langua = PlayerPrefs.GetInt("LangState");
        if (PlayerPrefs.GetInt("Lvl11") == 0 && PlayerPrefs.GetInt("From") == 1)
        {
            Invoke("Tutoria", 0.5f);
        }
    }
    //Tutorial u aç
    public void Tutoria()
    {
        if (!ScoreManager.sm.started)
        {
            sec = 0;
            bimas[5].canvasRenderer.SetAlpha(0);
            bimas[6].canvasRenderer.SetAlpha(0);
            AudioListener.volume = 0;
            tutos[3].SetActive(false);
            bimas[0].color = new Color32(141, 141, 141, 255);
            bimas[0].transform.gameObject.SetActive(true);
            bv = blues.value;
            if (Langua == 1)
            {
                ttext.text = "şekle göre en uygun noktayı belirleyin";
            }
            else
            {
                ttext.text = "find best spots according to preview";
            }
            blues.value = 0;
            StartCoroutine(FirstTuto());
        }

    }
    IEnumerator FirstTuto()
    {
        yield return new WaitForSeconds(0.8f);
        bimas[1].canvasRenderer.SetAlpha(0);
        bimas[2].canvasRenderer.SetAlpha(0);
        tutos[1].SetActive(true);
        bimas[3].canvasRenderer.SetAlpha(0);
        bimas[3].color = new Color32(197, 197, 197, 255);
        bimas[3].CrossFadeAlpha(1, 0.5f, false);
        tutos[4].SetActive(true);
        tutos[2].SetActive(true);
    }
    //sec 1
    IEnumerator ShowTuto()
    {
        bimas[1].CrossFadeAlpha(1, 0.5f, false);
        bimas[2].CrossFadeAlpha(1, 0.5f, false);
        bimas[3].CrossFadeAlpha(0, 0.5f, false);
        bimas[3].color = new Color32(121, 121, 121, 255);
        bimas[4].CrossFadeAlpha(0, 0.5f, false);
        ttext.CrossFadeAlpha(0, 0.5f, false);
        yield return new WaitForSeconds(0.8f);
        if (Langua == 1)
        {
            ttext.text = "şekil üzerinde daha çok alan kapsayın";
        }
        else
        {
            ttext.text = "cover more area on the shape";
        }
        ttext.CrossFadeAlpha(1, 0.5f, false);
        tutos[2].SetActive(true);
        while (bimas[1].fillAmount < 0.6f)
        {
            bimas[1].fillAmount += Time.smoothDeltaTime * 0.8f;
            bimas[2].fillAmount += Time.smoothDeltaTime * 0.8f;
            yield return new WaitForSeconds(0);
        }
        sec = 1;
        tutos[4].SetActive(false);
    }
    //sec 2
    IEnumerator SecTuto()
    {
        ttext.CrossFadeAlpha(0, 0.5f, false);
        blues.value = 0;
        yield return new WaitForSeconds(0.5f);
        if (Langua == 1)
        {
            ttext.text = "ve bölümü tamamlamak için çemberi doldurun";
        }
        else
        {
            ttext.text = "and fill the circle by winning the rounds";
        }
        bimas[2].CrossFadeAlpha(0, 0.3f, false);
        bimas[1].CrossFadeAlpha(0, 0.5f, false);
        ttext.CrossFadeAlpha(1, 0.5f, false);
        yield return new WaitForSeconds(1);
        tutos[0].SetActive(true);
        sec = 2;
        tutos[2].SetActive(true);
        yield return new WaitForSeconds(1);
        while (blues.value < 1 && sec == 2)
        {
            blues.value += Time.smoothDeltaTime * 0.4f;
            yield return new WaitForSeconds(0);
        }
    }
    //[x] basıldığında
    public void CloseTutoria()
    {

        if (sec == 2)
        {
            sec = 4;
            tutos[2].SetActive(false);
            StopCoroutine(SecTuto());
            StartCoroutine(EndTuto());
        }
        else if (sec == 1)
        {
            tutos[2].SetActive(false);
            sec = 2;
            StartCoroutine(SecTuto());
        }
        else if (sec == 0)
        {
            tutos[2].SetActive(false);
            sec = 1;
            StartCoroutine(ShowTuto());
        }
    }
    //tutorial u kapat
    IEnumerator EndTuto()
    {
        bimas[5].canvasRenderer.SetAlpha(1);
        bimas[6].canvasRenderer.SetAlpha(1);
        bimas[2].canvasRenderer.SetAlpha(1);
        bimas[1].canvasRenderer.SetAlpha(1);
        bimas[2].fillAmount = 0;
        bimas[1].fillAmount = 0;
        bimas[0].CrossFadeAlpha(0, 0.5f, false);
        PlayerPrefs.SetInt("Lvl11", 1);
        tutos[0].SetActive(false);
        bimas[3].canvasRenderer.SetAlpha(1);
        yield return new WaitForSeconds(0.5f);
        tutos[3].SetActive(true);
        blues.value = bv;
        tutos[1].SetActive(false);
        bimas[0].transform.gameObject.SetActive(false);
        bimas[0].canvasRenderer.SetAlpha(1);
        bimas[0].color = Color.white;
        AudioListener.volume = 1;
    }
}

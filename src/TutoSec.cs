using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_PURCHASING
using UnityEngine.Purchasing;
#endif
public class TutoSec : MonoBehaviour
{
    //Ana image lar
    public Image[] bimas;
    public Slider blues;
    public Slider bla;
    public GameObject[] tutos;
    public Text ttext;
    public Text ttext2;
    int Langua;
    float bv;
    float bc;
    int sec;

    void Start()
    {

        Langua = PlayerPrefs.GetInt("LangState");
        if(PlayerPrefs.GetInt("tutos") == 0)
        {
            Invoke("Tutorials", 0.8f);
        }
    }
    //Tutorial u aç
    public void Tutorials()
    {
        if (!ScoreManager.sm.started)
        {
            AudioListener.volume = 0;
            tutos[3].SetActive(false);
            bimas[0].color = new Color32(141, 141, 141, 255);
            bimas[0].transform.gameObject.SetActive(true);
            bv = blues.value;
            bc = bla.value;
            if (Langua == 1)
            {
                ttext2.text = "2 nokta yerleştir";
            }
            else
            {
                ttext2.text = "put 2 dots";
            }
            blues.value = 0;
            bla.value = 0;
            bimas[1].canvasRenderer.SetAlpha(1);
            bimas[2].canvasRenderer.SetAlpha(1);
            bimas[3].canvasRenderer.SetAlpha(1);
            StartCoroutine(Tuto());
        }

    }
    IEnumerator Tuto()
    {
        yield return new WaitForSeconds(0.5f);
        if (Langua == 1)
        {
            ttext.text = "seviye 2";
        }
        else
        {
            ttext.text = "stage 2";
        }
        tutos[4].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        tutos[1].SetActive(true);
        tutos[0].SetActive(true);
        tutos[2].SetActive(true);
    }
    //sec 0 geçiş
    public IEnumerator Tuto2()
    {
        tutos[0].SetActive(false);
        ttext.CrossFadeAlpha(0, 0.5f, false);
        ttext2.CrossFadeAlpha(0, 0.5f, false);
        bimas[3].CrossFadeAlpha(0, 0.5f, false);
        yield return new WaitForSeconds(0.5f);
        tutos[4].SetActive(false);
        ttext.CrossFadeAlpha(1, 0.1f, false);
        if (Langua == 1)
        {
            ttext.text = "2 raund kazanın";
        }
        else
        {
            ttext.text = "win 2 times";
        }
        tutos[4].SetActive(true);
        tutos[5].SetActive(true);
        while (blues.value < 1)
        {
            blues.value += Time.smoothDeltaTime;
            yield return new WaitForSeconds(0);
        }
        blues.value = 1;
        yield return new WaitForSeconds(0.3f);
        bimas[1].CrossFadeAlpha(0, 0.5f, false);
        yield return new WaitForSeconds(0.3f);
        tutos[6].SetActive(true);
        while (blues.value < 1.98f)
        {
            blues.value += Time.smoothDeltaTime;
            yield return new WaitForSeconds(0);
        }
        blues.value = 2;
        tutos[2].SetActive(true);
        sec = 1;
    }
    //[x] basıldığında
    public void CloseTutoria()
    {
        if(sec == 1)
        {
            StartCoroutine(EndTuto());
            tutos[2].SetActive(false);
            sec = 0;
        }
        else if(sec == 0)
        {
            tutos[2].SetActive(false);
            StartCoroutine(Tuto2());
        }
    }
    //tutorial u kapat
    IEnumerator EndTuto()
    {
        ttext.CrossFadeAlpha(0, 0.5f, false);
        bimas[2].CrossFadeAlpha(0, 0.5f, false);
        bimas[0].CrossFadeAlpha(0, 0.5f, false);
        PlayerPrefs.SetInt("tutos", 1);
        yield return new WaitForSeconds(0.5f);
        tutos[3].SetActive(true);
        tutos[1].SetActive(false);
        tutos[4].SetActive(false);
        tutos[5].SetActive(false);
        tutos[6].SetActive(false);
        blues.value = bv;
        bla.value = bc;
        bimas[0].transform.gameObject.SetActive(false);
        bimas[0].canvasRenderer.SetAlpha(1);
        bimas[0].color = Color.white;
        AudioListener.volume = 1;
    }
}

using UnityEngine;
using UnityEngine.UI;

public class langtr : MonoBehaviour
{
		int lang;
		public Text lvlcot;
		public int packn;
    // Start is called before the first frame update
    void Start()
    {
    	// Unset LangState reads 0, giving English; 1 gives Turkish.
    	lang=PlayerPrefs.GetInt("LangState");
    	if(lang==0|lang==2){
		lvlcot.text="package "+packn+" completed";
	}else if(lang==1){
		lvlcot.text="paket "+packn+" tamamlandı";
	}
    }

}

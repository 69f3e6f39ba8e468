using UnityEngine;
using UnityEngine.UI;

public class MLvls : MonoBehaviour
{
	public Text iapt;

	// The store's message on the menu: 0 when the store can't be reached, 2 when package 3 was bought.
	public void IapText(int n)
	{
		int lang = PlayerPrefs.GetInt("LangState");
		if (n == 0) {
			iapt.text = lang == 1 ? "internet bağlantısı yok" : "no internet connection";
		} else if (n == 2) {
			iapt.text = lang == 1 ? "paket 3 satın alındı" : "package 3 purchased";
		}
	}
}

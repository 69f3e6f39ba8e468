/*
 * A star pickup that reacts to the eight moving-line tags. On any of them, it moves part to the
 * star, shows it and hides the star. Only the Player and Finish families also show uıS. Any other
 * tag is ignored.
 */
using UnityEngine;

public class starCont : MonoBehaviour
{
    public GameObject uıS;
    public GameObject part;

    void OnTriggerEnter2D(Collider2D other){if(other.gameObject.tag=="Player"|other.gameObject.tag=="PlayerR"){
			uıS.SetActive(true);
			part.transform.position=this.transform.position;
			part.SetActive(true);
			this.gameObject.SetActive(false);
	}else if(other.gameObject.tag=="Finish"|other.gameObject.tag=="FinishR"){
			uıS.SetActive(true);
			part.transform.position=this.transform.position;
			part.SetActive(true);
			this.gameObject.SetActive(false);
	}else if(other.gameObject.tag=="Enemy"|other.gameObject.tag=="EnemyR"){
			part.transform.position=this.transform.position;
			part.SetActive(true);
			this.gameObject.SetActive(false);
	}else if(other.gameObject.tag=="EnemyS"|other.gameObject.tag=="EnemySR"){
			part.transform.position=this.transform.position;
			part.SetActive(true);
			this.gameObject.SetActive(false);
	}
}
}

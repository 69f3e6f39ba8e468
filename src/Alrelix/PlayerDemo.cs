/*
 * Sends this object round a looping path and keeps the shared counters in ScoreManager.sm. In
 * OnEnable the tag picks the direction and whether wco or bco goes up. Triggers then either count
 * meetings with objects tagged wayt[1] or wayt[2], or replace floor objects with pooled ones.
 * WayClone writes wayt and the tag before enabling these objects, so OnEnable reads their final
 * values.
 */
using UnityEngine;
namespace Alrelix {
public class PlayerDemo: MonoBehaviour
{
	/// <summary>
	/// Counts trigger hits from the wayt[1]/wayt[2] tags; only the hit that makes it exactly 2
	/// stops the object and lowers a counter, and later hits do nothing more.
	/// </summary>
	public int enter;
	public string[] wayt;
	private bool bsli;
	private int lspd;
	private float lspeed=1.6f;
	private Transform tr;
	void Awake()
	{
		tr=GetComponent<Transform>();
		// A stored value of 1 raises the speed to 2.2; any other value, including 0 for a missing
		// key, keeps 1.6.
		lspd=PlayerPrefs.GetInt("SpeedState");
		if(lspd==1){
		lspeed=2.2f;
	}
	}
	void OnEnable(){
		tr.parent=null;
		// bsli is set only for the Player/Finish tag families and later picks wco and
		// GetPooledObject over bco and GetPooledObjectB.
		if(this.gameObject.tag=="Player"|this.gameObject.tag=="Finish"){
			bsli=true;
			tr.FollowPath(wayt[0],lspeed,FollowType.Loop,FollowDirection.Forward);
			ScoreManager.sm.wco+=1;
		}else if(this.gameObject.tag=="PlayerR"|this.gameObject.tag=="FinishR"){
			bsli=true;
			tr.FollowPath(wayt[0],lspeed,FollowType.Loop,FollowDirection.Backward);
			ScoreManager.sm.wco+=1;
		}else if(this.gameObject.tag=="Enemy"|this.gameObject.tag=="EnemyS"){
			tr.FollowPath(wayt[0],lspeed,FollowType.Loop,FollowDirection.Forward);
			ScoreManager.sm.bco+=1;
		}else if(this.gameObject.tag=="EnemyR"|this.gameObject.tag=="EnemySR"){
			tr.FollowPath(wayt[0],lspeed,FollowType.Loop,FollowDirection.Backward);
			ScoreManager.sm.bco+=1;
	}
	}
	void OnTriggerEnter2D(Collider2D other){
		if(other.gameObject.tag==wayt[1]|other.gameObject.tag==wayt[2]){
			enter++;
		if(enter==2){
    	WaypointProExtensions.StopFollowing(tr);
    	if(bsli){
    		ScoreManager.sm.wco--;
    	}else{
    		ScoreManager.sm.bco--;
    	}
    	ScoreManager.sm.EndCheck();
    }
		}else if(other.gameObject.tag=="Respawn"|other.gameObject.tag=="secfloor"|other.gameObject.tag=="trfloor"){
			// The floor object is hidden and a pooled object takes its place.
			other.gameObject.SetActive(false);
				if(bsli){
					GameObject obje=ScoreManager.sm.GetPooledObject();
					obje.transform.position=other.transform.position;
					obje.SetActive(true);
				}else{
					GameObject obje=ScoreManager.sm.GetPooledObjectB();
					obje.transform.position=other.transform.position;
					obje.SetActive(true);
				}
		}
	}
}
}

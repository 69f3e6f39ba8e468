/*
 * Runs one round of setup. Start picks random enemy start slots, and EnemyPlace moves three enemy
 * line pairs there and rewrites their path names and tags. EdotPl then shows the markers one by
 * one and unlocks input. Clicks in LateUpdate place the two player line pairs. Started then
 * enables all ten lines so each PlayerDemo begins with the values written here. The pressed and
 * second flags order the two clicks: the first click clears pressed, and the second click clears
 * second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
namespace Alrelix {
public class WayClone: MonoBehaviour
{
	public DigitalRuby.AnimatedLineRenderer.DemoScriptDraw cam3;
	public GameObject [] lines,edot;
	public Transform [] StarPosi;
	public GameObject [] EDotPosi;
	public string [] pathf;
	/// <summary>
	/// Layer masks for Physics.Raycast; enemy is tested first so clicks on it are swallowed.
	/// </summary>
	public int floorMask,floorMask2,enemy;
	public int ep,ep2,ep3,sp;
	private int pl;
	private bool second;
	/// <summary>
	/// Starts true so clicks are ignored until EdotPl has shown the markers.
	/// </summary>
	private bool pressed=true;
	void Start()//Randomize start positions
	{
		// ep comes from the first half and ep3 from the second half, so they never clash. With 8
		// slots, ep is in 0–3, ep2 is in 0–7 and ep3 is in 4–7.
		ep=Random.Range(0,EDotPosi.Length/2);
		ep2=Random.Range(0,EDotPosi.Length);
		ep3=Random.Range(EDotPosi.Length/2,EDotPosi.Length);
		// Starts at 1 so that sp-1 in EnemyPlace is a valid index.
		sp=Random.Range(1,StarPosi.Length);
		// Re-rolls until ep and ep3 each differ from ep2, which leaves three distinct slots.
		while(ep==ep2){
			ep=Random.Range(0,EDotPosi.Length/2);
		}
		while(ep2==ep3){
			ep3=Random.Range(EDotPosi.Length/2,EDotPosi.Length);
		}
		Invoke("EnemyPlace",1.5f);
	}
	void EnemyPlace()//Setting enemy start position and enemy path
	{
		// edot[5] sits halfway between stars sp and sp-1.
		edot[5].transform.position=Vector3.Lerp(StarPosi[sp].position,StarPosi[sp-1].position,0.5f);
		// The slot's tag picks the path for the lines[2]/lines[3] pair and edot[0]. Respawn keeps
		// the preset wayt. secfloor on layer Floor uses pathf[2]. Any other secfloor uses pathf[0]
		// and switches the pair to EnemyS/EnemySR tags. Each line of the pair counts the other's
		// tag in wayt[1].
		if(EDotPosi[ep].GetComponent<Collider>().CompareTag("Respawn")){
			lines[2].transform.position=EDotPosi[ep].transform.position;
			lines[3].transform.position=EDotPosi[ep].transform.position;
			edot[0].transform.position=EDotPosi[ep].transform.position;
		}else if(EDotPosi[ep].GetComponent<Collider>().CompareTag("secfloor")){
				if(EDotPosi[ep].GetComponent<Collider>().gameObject.layer==LayerMask.NameToLayer("Floor")){
				lines[2].GetComponent<PlayerDemo>().wayt[0]=pathf[2];
				lines[3].GetComponent<PlayerDemo>().wayt[0]=pathf[2];
				lines[2].transform.position=EDotPosi[ep].transform.position;
				lines[3].transform.position=EDotPosi[ep].transform.position;
				edot[0].transform.position=EDotPosi[ep].transform.position;
				}else{
				lines[2].GetComponent<PlayerDemo>().wayt[0]=pathf[0];
				lines[3].GetComponent<PlayerDemo>().wayt[0]=pathf[0];
				lines[2].GetComponent<PlayerDemo>().wayt[1]="EnemySR";
				lines[3].GetComponent<PlayerDemo>().wayt[1]="EnemyS";
				lines[2].GetComponent<PlayerDemo>().wayt[2]="FinishR";
				lines[3].GetComponent<PlayerDemo>().wayt[2]="Finish";
				// In PlayerDemo, EnemyS moves forward and EnemySR moves backward, so the two lines
				// of a pair travel in opposite directions.
				lines[2].tag="EnemyS";
				lines[3].tag="EnemySR";
				lines[2].transform.position=EDotPosi[ep].transform.position;
				lines[3].transform.position=EDotPosi[ep].transform.position;
				edot[0].transform.position=EDotPosi[ep].transform.position;
				}
		}else if(EDotPosi[ep].GetComponent<Collider>().CompareTag("trfloor")){
				if(EDotPosi[ep].GetComponent<Collider>().gameObject.layer==LayerMask.NameToLayer("Floor2")){
				lines[2].GetComponent<PlayerDemo>().wayt[1]="EnemySR";
				lines[3].GetComponent<PlayerDemo>().wayt[1]="EnemyS";
				lines[2].GetComponent<PlayerDemo>().wayt[2]="FinishR";
				lines[3].GetComponent<PlayerDemo>().wayt[2]="Finish";
				lines[2].tag="EnemyS";
				// This brace closes only the Floor2 case, so every trfloor slot gets pathf[1]
				// below and only Floor2 slots get the tag switch.
				lines[3].tag="EnemySR";}
				lines[2].GetComponent<PlayerDemo>().wayt[0]=pathf[1];
				lines[3].GetComponent<PlayerDemo>().wayt[0]=pathf[1];
				lines[2].transform.position=EDotPosi[ep].transform.position;
				lines[3].transform.position=EDotPosi[ep].transform.position;
				edot[0].transform.position=EDotPosi[ep].transform.position;
		}
	
		// Same rules for ep2, moving lines[4]/lines[5] and edot[1].
		if(EDotPosi[ep2].GetComponent<Collider>().CompareTag("Respawn")){
			lines[4].transform.position=EDotPosi[ep2].transform.position;
			lines[5].transform.position=EDotPosi[ep2].transform.position;
			edot[1].transform.position=EDotPosi[ep2].transform.position;
		}else if(EDotPosi[ep2].GetComponent<Collider>().CompareTag("secfloor")){
				if(EDotPosi[ep2].GetComponent<Collider>().gameObject.layer==LayerMask.NameToLayer("Floor")){
				lines[4].GetComponent<PlayerDemo>().wayt[0]=pathf[2];
				lines[5].GetComponent<PlayerDemo>().wayt[0]=pathf[2];
				lines[4].transform.position=EDotPosi[ep2].transform.position;
				lines[5].transform.position=EDotPosi[ep2].transform.position;
				edot[1].transform.position=EDotPosi[ep2].transform.position;
				}else{
				lines[4].GetComponent<PlayerDemo>().wayt[0]=pathf[0];
				lines[5].GetComponent<PlayerDemo>().wayt[0]=pathf[0];
				lines[4].GetComponent<PlayerDemo>().wayt[1]="EnemySR";
				lines[5].GetComponent<PlayerDemo>().wayt[1]="EnemyS";
				lines[4].GetComponent<PlayerDemo>().wayt[2]="FinishR";
				lines[5].GetComponent<PlayerDemo>().wayt[2]="Finish";
				lines[4].tag="EnemyS";
				lines[5].tag="EnemySR";
				lines[4].transform.position=EDotPosi[ep2].transform.position;
				lines[5].transform.position=EDotPosi[ep2].transform.position;
				edot[1].transform.position=EDotPosi[ep2].transform.position;
				}
		}else if(EDotPosi[ep2].GetComponent<Collider>().CompareTag("trfloor")){
				if(EDotPosi[ep2].GetComponent<Collider>().gameObject.layer==LayerMask.NameToLayer("Floor2")){
				lines[4].GetComponent<PlayerDemo>().wayt[1]="EnemySR";
				lines[5].GetComponent<PlayerDemo>().wayt[1]="EnemyS";
				lines[4].GetComponent<PlayerDemo>().wayt[2]="FinishR";
				lines[5].GetComponent<PlayerDemo>().wayt[2]="Finish";
				lines[4].tag="EnemyS";
				lines[5].tag="EnemySR";}
				lines[4].GetComponent<PlayerDemo>().wayt[0]=pathf[1];
				lines[5].GetComponent<PlayerDemo>().wayt[0]=pathf[1];
				lines[4].transform.position=EDotPosi[ep2].transform.position;
				lines[5].transform.position=EDotPosi[ep2].transform.position;
				edot[1].transform.position=EDotPosi[ep2].transform.position;
		}
		
		// Same rules for ep3, moving lines[8]/lines[9] and edot[4].
		if(EDotPosi[ep3].GetComponent<Collider>().CompareTag("Respawn")){
			lines[8].transform.position=EDotPosi[ep3].transform.position;
			lines[9].transform.position=EDotPosi[ep3].transform.position;
			edot[4].transform.position=EDotPosi[ep3].transform.position;
		}else if(EDotPosi[ep3].GetComponent<Collider>().CompareTag("secfloor")){
				if(EDotPosi[ep3].GetComponent<Collider>().gameObject.layer==LayerMask.NameToLayer("Floor")){
				lines[8].GetComponent<PlayerDemo>().wayt[0]=pathf[2];
				lines[9].GetComponent<PlayerDemo>().wayt[0]=pathf[2];
				lines[8].transform.position=EDotPosi[ep3].transform.position;
				lines[9].transform.position=EDotPosi[ep3].transform.position;
				edot[4].transform.position=EDotPosi[ep3].transform.position;
				}else{
				lines[8].GetComponent<PlayerDemo>().wayt[0]=pathf[0];
				lines[9].GetComponent<PlayerDemo>().wayt[0]=pathf[0];
				lines[8].GetComponent<PlayerDemo>().wayt[1]="EnemySR";
				lines[9].GetComponent<PlayerDemo>().wayt[1]="EnemyS";
				lines[8].GetComponent<PlayerDemo>().wayt[2]="FinishR";
				lines[9].GetComponent<PlayerDemo>().wayt[2]="Finish";
				lines[8].tag="EnemyS";
				lines[9].tag="EnemySR";
				lines[8].transform.position=EDotPosi[ep3].transform.position;
				lines[9].transform.position=EDotPosi[ep3].transform.position;
				edot[4].transform.position=EDotPosi[ep3].transform.position;
				}
		}else if(EDotPosi[ep3].GetComponent<Collider>().CompareTag("trfloor")){
				if(EDotPosi[ep3].GetComponent<Collider>().gameObject.layer==LayerMask.NameToLayer("Floor2")){
				lines[8].GetComponent<PlayerDemo>().wayt[1]="EnemySR";
				lines[9].GetComponent<PlayerDemo>().wayt[1]="EnemyS";
				lines[8].GetComponent<PlayerDemo>().wayt[2]="FinishR";
				lines[9].GetComponent<PlayerDemo>().wayt[2]="Finish";
				lines[8].tag="EnemyS";
				lines[9].tag="EnemySR";}
				lines[8].GetComponent<PlayerDemo>().wayt[0]=pathf[1];
				lines[9].GetComponent<PlayerDemo>().wayt[0]=pathf[1];
				lines[8].transform.position=EDotPosi[ep3].transform.position;
				lines[9].transform.position=EDotPosi[ep3].transform.position;
				edot[4].transform.position=EDotPosi[ep3].transform.position;
		}
		StartCoroutine(EdotPl());
	}
	IEnumerator EdotPl()//Showing enemy path
	{
		// Traced: it shows edot 0 and 1, then pl jumps from 2 to 4, then it shows edot 4 and
		// clears pressed, then it shows edot 5, and the loop ends at pl 6. edot 2 and 3 stay
		// hidden here because the clicks place and show them.
		while(pl<=5){
			edot[pl].SetActive(true);
			pl++;
			if(pl==2){
				pl=4;
			}else if(pl==5){
				pressed=false;
			}
			yield return new WaitForSeconds(0.35f);
		}
	}
	void LateUpdate()//Wait for user to set path
	{
		// The first click is handled here; because it sets pressed true, the next click falls to
		// the second branch.
		if(Input.GetMouseButtonDown(0)&!pressed)
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
				// An enemy hit does nothing and the phase stays put, so the player must click a
				// floor.
				if (Physics.Raycast (ray, out hit, 100f, enemy)) {
				}else if (Physics.Raycast (ray, out hit, 100f, floorMask)) {
					// For floorMask hits, trfloor gives pathf[1] and secfloor gives pathf[2];
					// other tags keep the existing wayt[0], and tags are left as they are.
					if(hit.collider.CompareTag("trfloor")){
						lines[0].GetComponent<PlayerDemo>().wayt[0]=pathf[1];
						lines[1].GetComponent<PlayerDemo>().wayt[0]=pathf[1];
					}else if(hit.collider.CompareTag("secfloor")){
						lines[0].GetComponent<PlayerDemo>().wayt[0]=pathf[2];
						lines[1].GetComponent<PlayerDemo>().wayt[0]=pathf[2];
					}
					pressed=true;
					// Uses the hit object's position, not the hit point, so the goal snaps to that
					// object's centre with z at 0.
					Vector3 goalPos=hit.transform.position;
					goalPos.z=0;
					lines[0].transform.position=goalPos;
					lines[1].transform.position=goalPos;
					edot[2].transform.position=goalPos;
					edot[2].GetComponent<Animation>().Play();
					second=true;
				}else if (Physics.Raycast (ray, out hit, 100f, floorMask2)) {
					if(hit.collider.CompareTag("trfloor")){
						lines[0].GetComponent<PlayerDemo>().wayt[0]=pathf[1];
						lines[1].GetComponent<PlayerDemo>().wayt[0]=pathf[1];
					}else if(hit.collider.CompareTag("secfloor")){
						lines[0].GetComponent<PlayerDemo>().wayt[0]=pathf[0];
						lines[1].GetComponent<PlayerDemo>().wayt[0]=pathf[0];
					}
						pressed=true;
						Vector3 goalPos=hit.transform.position;
						goalPos.z=0;
						lines[0].GetComponent<PlayerDemo>().wayt[1]="FinishR";
						lines[1].GetComponent<PlayerDemo>().wayt[1]="Finish";
						lines[0].GetComponent<PlayerDemo>().wayt[2]="EnemySR";
						lines[1].GetComponent<PlayerDemo>().wayt[2]="EnemyS";
						lines[0].tag="Finish";
						lines[1].tag="FinishR";
						lines[0].transform.position=goalPos;
						lines[1].transform.position=goalPos;
						edot[2].transform.position=goalPos;
						edot[2].GetComponent<Animation>().Play();
						second=true;
			}
		}else if(Input.GetMouseButtonDown(0)&second){
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
				if (Physics.Raycast (ray, out hit, 100f, enemy)) {
				}else if (Physics.Raycast (ray, out hit, 100f, floorMask)) {
					if(hit.collider.CompareTag("trfloor")){
						lines[6].GetComponent<PlayerDemo>().wayt[0]=pathf[1];
						lines[7].GetComponent<PlayerDemo>().wayt[0]=pathf[1];
					}else if(hit.collider.CompareTag("secfloor")){
						lines[6].GetComponent<PlayerDemo>().wayt[0]=pathf[2];
						lines[7].GetComponent<PlayerDemo>().wayt[0]=pathf[2];
					}
					second=false;
					Vector3 goalPos=hit.transform.position;
					goalPos.z=0;
					lines[6].transform.position=goalPos;
					lines[7].transform.position=goalPos;
					edot[3].transform.position=goalPos;
					edot[3].GetComponent<Animation>().Play();
					cam3.rendr=true;
					// The delay gives the rendr change time to show before the lines start moving.
					Invoke("Started",1.3f);
				}else if (Physics.Raycast (ray, out hit, 100f, floorMask2)) {
					if(hit.collider.CompareTag("trfloor")){
						lines[6].GetComponent<PlayerDemo>().wayt[0]=pathf[1];
						lines[7].GetComponent<PlayerDemo>().wayt[0]=pathf[1];
					}else if(hit.collider.CompareTag("secfloor")){
						lines[6].GetComponent<PlayerDemo>().wayt[0]=pathf[0];
						lines[7].GetComponent<PlayerDemo>().wayt[0]=pathf[0];
					}
						second=false;
						Vector3 goalPos=hit.transform.position;
						goalPos.z=0;
						lines[6].GetComponent<PlayerDemo>().wayt[1]="FinishR";
						lines[7].GetComponent<PlayerDemo>().wayt[1]="Finish";
						lines[6].GetComponent<PlayerDemo>().wayt[2]="EnemySR";
						lines[7].GetComponent<PlayerDemo>().wayt[2]="EnemyS";
						lines[6].tag="Finish";
						lines[7].tag="FinishR";
						lines[6].transform.position=goalPos;
						lines[7].transform.position=goalPos;
						edot[3].transform.position=goalPos;
						edot[3].GetComponent<Animation>().Play();
						cam3.rendr=true;
						Invoke("Started",1.3f);
			}
			}
		}
		/// <summary>
		/// Enabling runs each PlayerDemo.OnEnable with the wayt and tag set above, and it raises
		/// wco or bco. The started flag is set only after all ten lines are active.
		/// </summary>
		void Started(){
			lines[0].SetActive(true);
			lines[1].SetActive(true);
			lines[2].SetActive(true);
			lines[3].SetActive(true);
			lines[4].SetActive(true);
			lines[5].SetActive(true);
			lines[6].SetActive(true);
			lines[7].SetActive(true);
			lines[8].SetActive(true);
			lines[9].SetActive(true);
			ScoreManager.sm.started=true;
		}
}
}

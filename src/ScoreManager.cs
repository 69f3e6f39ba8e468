/*
 * Runs the scoring for one match in a Unity scene. LateUpdate grows two fill totals at rates set
 * by wco and bco, and while started it draws them on the bars in ims. StartCheck opens a round.
 * Once both counters reach zero or below, EndCheck compares the two fills, plays feedback, moves
 * the two progress sliders with coroutines and saves progress in PlayerPrefs under cs, "csb" and
 * other keys. The object also keeps two pools that grow on demand, loads scenes after a delay
 * through Invoke by method name, and reports achievement progress through Social when the local
 * user is authenticated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using DigitalRuby.AnimatedLineRenderer;

public class ScoreManager : MonoBehaviour {

	public static ScoreManager sm;
	private bool willGrow=true;
	public DemoScriptDraw cam;
	public bool started;
	public Animation[] ResultBlink;
	public GameObject[] CItems;
	public float im, imr;
	public Image[] ims;
	public AudioSource endSW,endSB,draw;
	public GameObject pooledObject;
	public GameObject pooledObjectb;
	public int pooledAmount;
	public Slider procesSli, blackSli;
	private bool lastAnim,stp;
	private string level;
	private Color nbn;
	private List<GameObject> pooledObjects;
	private List<GameObject> pooledObjectsb;
	public float fillP;
	private float count;
	public int wco,bco;
	private float imSum,prsv,prsl;
	private int fspeed;
	private int rnd;
	public bool multi=false;
	public string cs;
	public int cstv;

	/// <summary>
	/// Other scripts reach this instance through the static sm field, which is set here.
	/// </summary>
	void Awake () => sm = this;
    
	void Start () {
		cstv = PlayerPrefs.GetInt (cs);
		// Arriving through LoadNext sets "From" to 1, so here the flag is cleared, the black
		// slider is reset and cstv collapses to 3 or 0. For example, 5 becomes 3 and 2 becomes 0.
		if (PlayerPrefs.GetInt ("From") == 1) {
			CItems [2].GetComponent<Animation> ().Play ();
			PlayerPrefs.SetInt ("From", 0);
			blackSli.value = 0;
			if (cstv >= 3) {
				cstv = 3;
			} else {
				cstv = 0;
			}
		} else {
			blackSli.value = PlayerPrefs.GetFloat ("csb");
		}
		
		// Values of 3 and up are shown offset by 3, so a cstv of 4 puts the slider at 1.
		if (cstv >= 3) {
			procesSli.value = cstv - 3;
		} else {
			procesSli.value = cstv;
		}
		multi = PlayerPrefs.GetInt ("Multi") == 0 ? false : true;
		pooledObjects = new List<GameObject> ();
		pooledObjectsb = new List<GameObject> ();

		// Both pools start with pooledAmount inactive copies.
		for (var i = 0; i < pooledAmount; i++) {
			GameObject obj = Instantiate (pooledObject);
			obj.SetActive (false);
			pooledObjects.Add(obj);
		}
		for (var i = 0; i < pooledAmount; i++) {
			GameObject obj = Instantiate (pooledObjectb);
			obj.SetActive (false);
			pooledObjectsb.Add(obj);
		}
	}
		
	/// <summary>
	/// Returns the first inactive copy. Because willGrow is true, the list grows when every copy is
	/// in use. A newly grown copy is not deactivated here.
	/// </summary>
	public GameObject GetPooledObject() {
		for (int i = 0; i < pooledObjects.Count; i++) {
			if (!pooledObjects [i].activeInHierarchy) {
				return pooledObjects [i];
			}
		}
		if (willGrow) {
			GameObject obj = Instantiate (pooledObject);
			pooledObjects.Add (obj);
			return obj;
		}
		return null;
	}
	public GameObject GetPooledObjectB() {
		for (int i = 0; i < pooledObjectsb.Count; i++) {
			if (!pooledObjectsb [i].activeInHierarchy) {
				return pooledObjectsb [i];
			}
		}
		if (willGrow) {
			GameObject obj = Instantiate (pooledObjectb);
			pooledObjectsb.Add (obj);
			return obj;
		}
		return null;
	}
	/// <summary>
	/// Invoke calls scn by name after 0.4 s, so scn must name a parameterless method of this class,
	/// such as MenuLvls or RestartLvl. CancelInvoke first drops pending calls, including ClearT.
	/// The level field is set so that MenuLvls loads the menu scene.
	/// </summary>
	public void LoadScene (string scn) {
		CancelInvoke ();
		started = false;
		level = "MenuLvls";
		if (scn == "MenuLvls") {
			CItems [2].transform.SetAsFirstSibling ();
			CItems [0].GetComponent <Image> ().sprite = null;
			CItems [0].GetComponent <Image> ().color = new Color32 (225,225,225,255);
		}
		stp = true;
		cam.res = true;
		CItems [0].SetActive (true);
		Invoke (scn, .4f);
	}
	/// <summary>
	/// Sets the "From" flag so that the next Start takes its reset branch, then loads scen after
	/// 1.9 s.
	/// </summary>
	public void LoadNext (string scen) {
		PlayerPrefs.SetInt ("From", 1);
		CItems [2].transform.SetAsFirstSibling ();
		stp = true;
		ResultBlink [2].enabled = false;
		cam.res = true;
		CItems [0].SetActive (true);
		CItems [3].SetActive (true);
		level = scen;
		Invoke ("MenuLvls", 1.9f);
	}
	public void LoadNextPack (int packn) {
		PlayerPrefs.SetInt ("s", packn);
		stp = true;
		ResultBlink [2].enabled = false;
		cam.res = true;
		CItems [2].transform.SetAsFirstSibling ();
		CItems [0].GetComponent <Image> ().sprite = null;
		CItems [0].GetComponent <Image> ().color = new Color32 (225,225,225,255);
		CItems [0].SetActive (true);
		CItems [3].SetActive (true);
		level = "MenuLvls";
		Invoke ("MenuLvls", 2.2f);
	}

	void MenuLvls() {
		SceneManager.LoadScene (level);
	}
	void RestartLvl () {
		string scene = SceneManager.GetActiveScene ().name;
		SceneManager.LoadScene (scene);
	}
	/// <summary>
	/// A "SpeedState" of 1 multiplies fillP by 1.25, for example 0.1 becomes 0.125. Each call
	/// multiplies it again.
	/// </summary>
	public void StartCheck (int rounds) {
		fspeed = PlayerPrefs.GetInt ("SpeedState");
		if (fspeed == 1) fillP = fillP * 1.25f;
		Application.targetFrameRate = 60;
		rnd = rounds;
		started = true;
		cam.StartFlow ();
	}
	public void Shake () {
		cam.DoShake ();
	}
	public void EndCheck () {
		// Clearing started makes this run once per round. RoundCheck counts every decided round,
		// draws included.
		if(started == true) {
			if (wco <= 0 && bco <= 0) {
				Application.targetFrameRate = 30;
				started = false;
				RoundCheck ();
				// If the combined fill never reached 1, both bars are rescaled to share the whole.
				// For example, im 0.3 and imr 0.2 give imSum 0.5 and bars of 0.6 and 0.4.
				if(imSum < 1f) {
					imSum = im + imr;
					ims [0].fillAmount = im / imSum;
					ims [1].fillAmount = imr / imSum;
				}
				// A side wins only by a margin above 0.012. Anything closer falls through to the
				// draw branch.
				if(ims[0].fillAmount >= ims[1].fillAmount+.012f) {

					ims [2].fillAmount = ims [0].fillAmount;
					ResultBlink [0].Play ();

					endSW.pitch = .8f;
					endSW.PlayDelayed (.3f);

					cstv = cstv + 1;

					// Because of the offset of 3, both forms mean the round count was reached.
					// With rnd 3, that is a cstv of 3 or 6.
					if(cstv == rnd || cstv == rnd+3) {
						cam.EndFlow ();
						if (multi) {
							PlayerPrefs.SetInt (cs, cstv - rnd);
							CItems [4].SetActive (true);
						} else {
							if (cstv == rnd)
								ComplCheck ();
							PlayerPrefs.SetInt (cs, 3);
							CItems [1].SetActive (true);
						}
						lastAnim = true;
					} else {
						PlayerPrefs.SetInt (cs, cstv);
						CItems [4].SetActive (true);
					}

					// prsv and prsl are shared fields that the coroutines read as their targets. A
					// black slider at 0 gives prsl -1, which skips the decrement.
					prsv = procesSli.value + 1;
					prsl = blackSli.value - 1;

					StartCoroutine (ProsFill (procesSli));

					// With rnd 3, a process slider at 2 and a black slider at 1, prsv is 3 and
					// prsl is 0. The sum is 3, so the black slider drops to 0.
					if(prsl+prsv == rnd && prsl >= 0) {
						StartCoroutine (ProsDec (blackSli));
						PlayerPrefs.SetFloat("csb", prsl);
					}

					RowCheck ();
				} else if(ims[0].fillAmount <= ims[1].fillAmount-.012f) {

					ims [3].fillAmount = ims [1].fillAmount;
					ResultBlink [1].Play ();

					endSB.pitch = .8f;
					endSB.PlayDelayed (.3f);

					prsv = blackSli.value + 1;

					// A black win resets the streak that RowCheck counts.
					PlayerPrefs.SetInt ("RRow", 0);

					StartCoroutine(ProsFill (blackSli));

					prsl = procesSli.value - 1;

					// With rnd 3, a black slider at 1 and a process slider at 2, prsv is 2 and
					// prsl is 1. The sum is 3, so cstv falls back by one and is then remapped: -1
					// becomes 0, and rnd - 1 becomes 3.
					if(prsl+prsv == rnd) {
						cstv = cstv - 1;
						if (cstv == -1)
							cstv = 0;
						else if (cstv == rnd - 1)
							cstv = 3;
						if(prsl >= 0)
							StartCoroutine (ProsDec (procesSli));
					}

					PlayerPrefs.SetInt (cs, cstv);

					// When black reaches the round count, "csb" is reset to 0 and the flow ends.
					if (prsv == rnd) {
						PlayerPrefs.SetFloat ("csb", 0f);
						cam.EndFlow ();
					} else {
						PlayerPrefs.SetFloat ("csb", prsv);
					}

					CItems [4].SetActive (true);

				} else {
					// A draw forces both bars to half.
					ims [0].fillAmount = .5f;
					ims [1].fillAmount = .5f;
					ims [2].fillAmount = ims [0].fillAmount;
					ims [3].fillAmount = ims [1].fillAmount;
					CItems [4].SetActive (true);
					ResultBlink [1].Play ();
					ResultBlink [0].Play ();
					draw.PlayDelayed (.3f);
				}
			}
		}
	}
	/// <summary>
	/// After 0.5 s the slider climbs by smoothDeltaTime each frame and then snaps to prsv. prsv is
	/// read on every step, so a later EndCheck can move the target. The final feedback plays only
	/// at rnd with no scene load pending, and lastAnim picks the white or the black version.
	/// </summary>
	IEnumerator ProsFill(Slider sli){
		yield return new WaitForSeconds (.5f);
		while (sli.value < prsv) {
			sli.value +=Time.smoothDeltaTime;
			yield return new WaitForSeconds (0);
		}
		sli.value = prsv;
		if (prsv == rnd && !stp) {
			if (lastAnim) {
				endSW.pitch = .6f;
				endSW.PlayDelayed (.3f);
				ims [2].fillAmount = 1f;
				ResultBlink [0].Play ();
				ResultBlink [2].Play ();
			} else {
				endSB.pitch = .7f;
				endSB.PlayDelayed (.3f);
				ims [3].fillAmount = 1f;
				ResultBlink [1].Play ();
				ResultBlink [2].Play ();
			}
		}
	}
	/// <summary>
	/// Mirrors ProsFill downward toward prsl.
	/// </summary>
	IEnumerator ProsDec(Slider dsli){
		yield return new WaitForSeconds (.5f);
		while (dsli.value > prsl) {
			dsli.value -= Time.smoothDeltaTime;
			yield return new WaitForSeconds (0);
		}
		dsli.value = prsl;
	}

	/// <summary>
	/// Counts a streak of white wins. The checks use equality, so each achievement is reported only
	/// on that exact count.
	/// </summary>
	void RowCheck () {
		int cRow = PlayerPrefs.GetInt ("RRow");
		cRow++;
		PlayerPrefs.SetInt ("RRow", cRow);
		if (Social.localUser.authenticated) {
			if (cRow == 10) {
				Social.ReportProgress ("ACHIEVEMENT_ID_ROW_10", 100.0f, (bool result) => {
				});
			} else if (cRow == 25) {
				Social.ReportProgress ("ACHIEVEMENT_ID_ROW_25", 100.0f, (bool result) => {
				});
			} else if (cRow == 50) {
				Social.ReportProgress ("ACHIEVEMENT_ID_ROW_50", 100.0f, (bool result) => {
				});
			} else if (cRow == 100) {
				Social.ReportProgress ("ACHIEVEMENT_ID_ROW_100", 100.0f, (bool result) => {
				});
			} else if (cRow == 200) {
				Social.ReportProgress ("ACHIEVEMENT_ID_ROW_200", 100.0f, (bool result) => {
				});
			}
		}
	}
	/// <summary>
	/// These checks use &gt;=, so every threshold already passed is reported again on each call.
	/// </summary>
	void ComplCheck () {
		int cCompl = PlayerPrefs.GetInt ("Compl");
		cCompl++;
		PlayerPrefs.SetInt ("Compl", cCompl);
		if (Social.localUser.authenticated) {
			if (cCompl >= 10) {
				Social.ReportProgress ("ACHIEVEMENT_ID_COMPLETE_10", 100.0f, (bool result) => {
				});
			} if (cCompl >= 25) {
				Social.ReportProgress ("ACHIEVEMENT_ID_COMPLETE_25", 100.0f, (bool result) => {
				});
			} if (cCompl >= 50) {
				Social.ReportProgress ("ACHIEVEMENT_ID_COMPLETE_50", 100.0f, (bool result) => {
				});
			}  if (cCompl >= 72) {
				Social.ReportProgress ("ACHIEVEMENT_ID_COMPLETE_72", 100.0f, (bool result) => {
				});
			}
		}
	}
	void RoundCheck () {
		int cRound = PlayerPrefs.GetInt ("RoundT");
		cRound++;
		PlayerPrefs.SetInt ("RoundT", cRound);
		if (Social.localUser.authenticated) {
			if (cRound >= 100) {
				Social.ReportProgress ("ACHIEVEMENT_ID_ROUND_100", 100.0f, (bool result) => {
				});
			} if (cRound >= 250) {
				Social.ReportProgress ("ACHIEVEMENT_ID_ROUND_250", 100.0f, (bool result) => {
				});
			} if (cRound >= 500) {
				Social.ReportProgress ("ACHIEVEMENT_ID_ROUND_500", 100.0f, (bool result) => {
				});
			}  if (cRound >= 1000) {
				Social.ReportProgress ("ACHIEVEMENT_ID_ROUND_1000", 100.0f, (bool result) => {
				});
			}
		}
	}
	/// <summary>
	/// The totals keep growing even when started is false, but only a started round draws them.
	/// </summary>
	void LateUpdate() {
		im += Time.deltaTime * fillP * wco;
		imr += Time.deltaTime * fillP * bco;
		if (Input.GetKeyDown (KeyCode.Escape)) {
			count++;
			CheckExit ();
		}
        
		if (started == true) {
			imSum = im + imr;
			// Once the totals reach 1 together, the bars show their shares. For example, 0.9 and
			// 0.6 give 0.6 and 0.4.
			if(imSum >= 1f) {
				ims [0].fillAmount = im / imSum;
				ims [1].fillAmount = imr / imSum;
			} else {
				ims [0].fillAmount = im;
				ims [1].fillAmount = imr;
			}
		}
	}

	void ClearT () {
		count = 0;
	}

	/// <summary>
	/// ClearT zeroes count after 1.55 s. A count of 1 returns to the menu, and a count of 2 or more
	/// quits the application.
	/// </summary>
	void CheckExit () {
		Invoke ("ClearT", 1.55f);
		if (count <= 1) {
			LoadScene ("MenuLvls");
		} else if (count >= 1.1f) {
			Application.Quit ();
		}
	}
}

/*
 * Sets up and drives a level's camera. Awake fits the background sprite to the main camera; Start
 * then reads a counter from the ScoreManager singleton and, when it is nonzero, turns the camera,
 * background and level image by a random multiple of 45 degrees, mirroring them and enabling
 * CamFlip about half the time. Each frame while rendr is set, every animated line is fed its own
 * current position, and while res is set the camera zooms in. Coroutines shake the camera with a
 * sound and fade the sprite out.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace DigitalRuby.AnimatedLineRenderer
{
    public class DemoScriptDraw : MonoBehaviour
    {
        public AnimatedLineRenderer[] AnimatedLines;
		public GameObject bgr; // объявление фона и его спрайтов
		public SpriteRenderer sr;
        public bool rendr; // переменная, отвечающая за рендеринг линий
		public bool res;
		public UnityEngine.UI.Image lvlpr;

		/// <summary>
		/// Intensity drops by shakeDecay once per frame, so 0.12 in steps of 0.01 lasts about 12
		/// frames.
		/// </summary>
		private float shakeIntensity = 0.12f; // переменные для тряски
        private float shakeDecay = 0.01f;
        private bool shakePosition = true;
        CamFlip cf;
		ScoreManager scm;
        Vector3 OriginalPos;
        Quaternion OriginalRot;
        bool isShakeRunning = false;
        bool shakeRotation = false;
		AudioSource nonfx;
		/// <summary>
		/// Stays 0 when the singleton is missing, which skips all rotation in Start.
		/// </summary>
		int cst;
		int m;
		Camera ca;
		int len;
		Transform tr;

        private void Awake()
        {
            rendr = false;
			tr = GetComponent<Transform> ();
			nonfx = GetComponent<AudioSource> ();
			ca = GetComponent<Camera> ();
			Resize(); // ресайз
			cf = GetComponent<CamFlip> ();
			scm = ScoreManager.sm;
        }

        private void Start()
        {
			if (scm != null) {
				cst = scm.cstv;
			} // сингелтон менеджер счета

			// Integer Random.Range excludes its maximum, so a counter of 1 gives m from 2 to 6 (90
			// to 270 degrees) and 2 or more gives m from -2 to 5.
			if (cst != 0) {
				if (cst == 1) {
					m = UnityEngine.Random.Range (2, 7);
				} else if (cst >= 1) {
					m = UnityEngine.Random.Range (-2, 6);
				}
				
				float val = UnityEngine.Random.value; // рандомные повороты и отражения фона и уровня
				// The mirrored branch negates the angle so the flipped scene turns the other way,
				// while lvlpr gets -45·m in both branches.
				if (val > 0.5f && cf != null) {
					cf.enabled = true;
					bgr.transform.localScale = new Vector3 (-bgr.transform.localScale.x, bgr.transform.localScale.y, 1);
					lvlpr.transform.localScale = new Vector3 (-lvlpr.transform.localScale.x, lvlpr.transform.localScale.y, 1);
					tr.rotation = Quaternion.Euler (0, 0, m * -45);
					bgr.transform.rotation = Quaternion.Euler (0, 0, m * -45);
				} else {
					tr.rotation = Quaternion.Euler (0, 0, m * 45);
					bgr.transform.rotation = Quaternion.Euler (0, 0, m * 45);
				}
				lvlpr.transform.rotation = Quaternion.Euler(0, 0, m * -45);
			}
			len = AnimatedLines.Length;
        }

		public void OnApplicationPause(bool pause)
		{
			// A pause arrives as true, so it is passed on as lost focus and mutes all audio.
			FocusChanged(!pause);
		}

		public void FocusChanged(bool isFocused)
		{
			if (isFocused)
			{
					AudioListener.volume = 1;
			} else
			{
					AudioListener.volume = 0;
			}
		}

        private void Update()
        {
            if (rendr)
            {
                // Enqueuing each line's own transform position makes its trail follow wherever
                // that object has moved.
                for (int n = 0; n < len; n++)
                {
                    Vector3 pos = AnimatedLines[n].transform.position;
                    AnimatedLines[n].Enqueue(pos);
                }
            }

			if (res)
            {
				// Zooms in by about 4 world units per second for as long as res stays true.
				ca.orthographicSize -= Time.smoothDeltaTime*4;
			}
        }

		public void DoShake() // вызов тряски
		{
			StartCoroutine ("ProcessShake");
		}

		IEnumerator ProcessShake() // ну собственно тряска
		{
			// A second call during a shake ends at once, so shakes never stack and the saved pose
			// is never a shaken one.
			if (!isShakeRunning)
			{
				OriginalPos = tr.position;
				OriginalRot = tr.rotation;
				isShakeRunning = true;

				nonfx.Play ();
				float currentShakeIntensity = shakeIntensity;
				while (currentShakeIntensity > 0)
				{
					if (shakePosition) {
						tr.position = OriginalPos + UnityEngine.Random.insideUnitSphere * currentShakeIntensity;
					}
					if (shakeRotation) {
						tr.rotation = new Quaternion(
							OriginalRot.x + UnityEngine.Random.Range(-currentShakeIntensity,currentShakeIntensity)*.2f,
							OriginalRot.y + UnityEngine.Random.Range(-currentShakeIntensity, currentShakeIntensity)*.2f,
							OriginalRot.z + UnityEngine.Random.Range(-currentShakeIntensity, currentShakeIntensity)*.2f,
							OriginalRot.w + UnityEngine.Random.Range(-currentShakeIntensity, currentShakeIntensity)*.2f);
					}

					currentShakeIntensity -= shakeDecay;
					yield return null;
				}
				// Restores the exact pose saved before the shake, dropping any leftover offset.
				tr.position = OriginalPos;
				tr.rotation = OriginalRot;
				isShakeRunning = false;
			}
		}
			
        public void StartFlow() // включили рендр, растворяем картинку
        {
            rendr =  true;
			lvlpr.CrossFadeAlpha (0.0f, 0.4f, false);
        }

        public void EndFlow()
        {
            StartCoroutine ("Fade");
        }

        IEnumerator Fade()
        {
            float fadeAmount = 1.0f;
            // Alpha steps from 1.0 by 0.1 every 0.04 s, about 12 steps or half a second.
            while (fadeAmount >= -0.1f)
            {
                Color tempColour = sr.color;
                tempColour.a = fadeAmount;
                sr.color = tempColour;
                yield return new WaitForSeconds(0.04f);
                fadeAmount -= 0.1f;
            }
        }

		private void Resize() // ресайз фона по камере
		{
			if (sr == null) {
				return;
			}
				bgr.transform.localScale = new Vector3 (1, 1, 1);
				float width = sr.sprite.bounds.size.x;
				float height = sr.sprite.bounds.size.y;

				float worldScreenHeight = Camera.main.orthographicSize * 2.0f;
				// Width comes from the aspect ratio: orthographic size 5 at 1920×1080 gives a view
				// 10 high and about 17.78 wide, so a sprite 20 wide is scaled to about 0.89 on x.
				float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

				Vector3 BgScale = bgr.transform.localScale;
				BgScale.x = worldScreenWidth / width;
				bgr.transform.localScale = BgScale;

				Vector3 BbScale = bgr.transform.localScale;
				BbScale.y = worldScreenHeight / height;
				bgr.transform.localScale = BbScale;
		}
    }
}

using UnityEngine;
using UnityEngine.UI;
using System;

namespace Alrelix {
public class Cooltimer : MonoBehaviour {
	public float cooltime;
	public Action onFinished;

	/// <summary>
	/// Reuses an existing timer, so a later call overwrites time and callback.
	/// </summary>
	public static Cooltimer Set(Component component, float cooltime, Action onFinished) {
		Cooltimer timer = component.GetComponent<Cooltimer>();
		if(timer == null) {
			timer = component.gameObject.AddComponent<Cooltimer>();
		}
		timer.cooltime = cooltime;
		timer.onFinished = onFinished;
		return timer;
	}

	// Update is called once per frame
	void Update () {
		// Zero or negative time fires on the first Update.
		cooltime = Mathf.Max(0, cooltime - Time.smoothDeltaTime);
		if(cooltime <= 0) {
			// A callback that sets this timer again keeps it for the new time.
			Action done = onFinished;
			onFinished = null;
			if(done != null) {
				done();
			}
			if(onFinished == null) Destroy(this);
		}
	}
}
}

/*
 * Deactivates its object half a second after each enable; disabling cancels the pending call.
 */
using UnityEngine;

public class BlinkScript : MonoBehaviour {

    

    void OnEnable () {
        Invoke("Destroy",.5f);
    }

    void Destroy() {
        gameObject.SetActive(false);
    }

    void OnDisable() {
        CancelInvoke();
    }
}

/*
 * Keeps its object alive across scene loads once Start runs.
 */
using UnityEngine;

public class DontDest : MonoBehaviour
{

	void Start ()
    {
        DontDestroyOnLoad(gameObject);
	}
}

/*
 * Moves its object along local up each physics step until it touches a collider tagged waym. It
 * then shows ima after 1.3 seconds and loads the MenuLvls scene 0.4 seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MLineC : MonoBehaviour
{
    public string waym;
    public float sp;
    public GameObject ima;
    string scn = "MenuLvls";
    private Transform tra;

    private bool go;

    void Start()
    {
        tra = GetComponent<Transform>();
        go = true;
    }



    void FixedUpdate()
    {
        if (go)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so sp is in units per
            // second.
            tra.Translate(Vector3.up * Time.deltaTime * sp);
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.tag == waym)
        {
            go = false;
            Invoke("Image", 1.3f);
        }
    }
    void Image()
    {
        ima.SetActive(true);
        Invoke("Lvls", 0.4f);
    }
    void Lvls()
    {
        SceneManager.LoadScene(scn, LoadSceneMode.Single);
    }
}

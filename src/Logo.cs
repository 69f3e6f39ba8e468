using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class Logo : MonoBehaviour
{
    public GameObject img;
    string sc = "LogoFade";
    string mainScene = "Main";
    bool transitionIsDone = false;

    void Start ()
    {
        StartCoroutine(ima());
        StartCoroutine(Load());
    }
    
    IEnumerator Load()
    {
        yield return new WaitForSeconds(2.3f);
        img.SetActive(true);
        yield return new WaitForSeconds(0.55f);
        transitionIsDone = true;
    }
    IEnumerator ima()
    {
        string scene = mainScene;
        AsyncOperation _async = new AsyncOperation();
        _async = SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
        _async.allowSceneActivation = false;
        while (transitionIsDone == false)
        {

            //la siguiente línea de código indica que no se ejecute hasta recibir la siguiente petición
            yield return null;
        }
        _async.allowSceneActivation = true;
        while (_async.isDone == false)
        {
            yield return null;
        }
        Scene nextScene = SceneManager.GetSceneByName(scene);
        if (nextScene.IsValid())
        {
            SceneManager.SetActiveScene(nextScene);

            SceneManager.UnloadScene(sc);
        }
    }
}

/*
 * Shows a splash image and then hands over to the main scene. LoadMain loads that scene additively
 * but holds its activation until ShowImg sets the shared transitionIsDone flag, 2.3 plus 0.55
 * seconds after start. It then waits for the load to finish, makes Main the active scene and
 * unloads the logo scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class Logo : MonoBehaviour
{
    public GameObject img;
    string logoScene = "LogoFade";
    string mainScene = "Main";
    bool transitionIsDone = false;

    void Start ()
    {
        StartCoroutine(LoadMain());
        StartCoroutine(ShowImg());
    }
    
    IEnumerator ShowImg()
    {
        yield return new WaitForSeconds(2.3f);
        img.SetActive(true);
        yield return new WaitForSeconds(0.55f);
        transitionIsDone = true;
    }
    IEnumerator LoadMain()
    {
        AsyncOperation _async = SceneManager.LoadSceneAsync(mainScene, LoadSceneMode.Additive);
        _async.allowSceneActivation = false;
        while (transitionIsDone == false)
        {

            //la siguiente línea de código indica que no se ejecute hasta recibir la siguiente petición
            yield return null;
        }
        _async.allowSceneActivation = true;
        // isDone stays false while activation is held, which is why this wait comes only after
        // activation is allowed.
        while (_async.isDone == false)
        {
            yield return null;
        }
        Scene nextScene = SceneManager.GetSceneByName(mainScene);
        if (nextScene.IsValid())
        {
            SceneManager.SetActiveScene(nextScene);

            SceneManager.UnloadScene(logoScene);
        }
    }
}

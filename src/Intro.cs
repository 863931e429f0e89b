/*
 * Startup scene: it reads the ES2 save if one exists under MyGlobals.SaveSlot, or writes the
 * current GlobalsSingleton as the first save. After a 3 second wait it counts the launch, saves
 * again, picks mobile or keyboard car controls by platform and loads the Home scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;




using UnityEngine.SceneManagement;


public class Intro : MonoBehaviour {

    string SaveSlot;
    public bool FirstRun = true;


    // Use this for initialization
    void Start () {
        SaveSlot = MyGlobals.SaveSlot;
        Application.targetFrameRate = 40;

        if (ES2.Exists(SaveSlot)) {
            Debug.Log("La Sauvegarde existe ");
            ES2.Load<GlobalsSingleton>(SaveSlot);
            FirstRun = false;
        } else {
            Debug.Log("La Sauvegarde N'existe pas ! ");
            ES2.Save<GlobalsSingleton>(GlobalsSingleton.Instance, SaveSlot);
            FirstRun = true;
        }

        GoogleMobileAd.Init();
        // Started by name, so the string must match the coroutine method's name.
        StartCoroutine("loadscene");
    }


    IEnumerator loadscene()
    {
        yield return new WaitForSeconds(3);
        // The launch counter grows only when a save already existed, so it stays 0 through the
        // very first session.
        if (FirstRun) { FirstRun = true; } else { GlobalsSingleton.Instance.NbGameLaunched++; }

        GlobalsSingleton.Instance.SaveProgress();

        if (Application.platform == RuntimePlatform.Android) {
            RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
        }
        else {
            RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Keyboard;
        }

        GlobalsSingleton.Instance.FadeMusic(1f, 2f);
        SceneManager.LoadScene("Home");
    }


}

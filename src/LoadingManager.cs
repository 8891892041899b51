/*
 * Survives the scene change to load a level asynchronously behind a loading camera, then hands off
 * to gameplay. LoadLevel shows the camera and starts InnerLoad, which polls once per frame until
 * the load is done and then holds for one second. It then destroys the camera, starts gameplay
 * through GameplayStartScript and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour {

    public GameObject loadingCamera;
    public static LoadingManager manager;

	// Use this for initialization
	void Start () {
        manager = this;
        DontDestroyOnLoad(this.gameObject);
        // The camera is a separate object, so it needs its own DontDestroyOnLoad to last through
        // the load.
        DontDestroyOnLoad(loadingCamera);
        loadingCamera.SetActive(false);
	}

    public void LoadLevel(string levelName)
    {
        loadingCamera.SetActive(true);
        manager.StartCoroutine(manager.InnerLoad(levelName));
    }

    IEnumerator InnerLoad(string name)
    {
        // An empty name logs an error and ends without loading anything.
        if (name == string.Empty)
        {
            Debug.LogError("Error, level name set incorrectly.");
            yield return null;
        }
        else
        {
            Debug.Log("Loading Level: " + name);

            AsyncOperation async = SceneManager.LoadSceneAsync(name);

            while (!async.isDone)
            {
                yield return null;
            }

            // WHEN DONE LOADING
            Debug.Log("Loading " + name + " complete!");
            yield return new WaitForSeconds(1f);
            Destroy(loadingCamera);
            GameplayStartScript.startScript.startGame();
            Destroy(gameObject);
            yield return null;
        }
    }
}

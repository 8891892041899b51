using UnityEngine;
using UnityEngine.SceneManagement;

public class DebugStuff : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Logs the active scene name, which helps confirm which level the loader finished.
    /// </summary>
    public void CurrentLoaded()
    {
        Scene currentScene = SceneManager.GetActiveScene();

        string sceneName = currentScene.name;

        Debug.Log("Currently Loaded Level: " + sceneName);

    }
}

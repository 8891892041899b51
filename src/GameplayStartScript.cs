/*
 * Persistent singleton that begins play after a level loads. startGame points the trick input
 * manager at the current scene's canvas at once, then waits gameStartDelay seconds before resuming
 * the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameplayStartScript : MonoBehaviour {

    public static GameplayStartScript startScript;
    public float gameStartDelay;

	// Use this for initialization
	void Start () {
		if (startScript == null)
        {
            startScript = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (startScript != this)
        {
            Destroy(this.gameObject);
        }
	}

    public void startGame()
    {
        // Runs on the stored singleton, so the coroutine belongs to the surviving instance rather
        // than to a duplicate.
        StartCoroutine(startScript.StartGameplay(gameStartDelay));
        // Set without waiting for the delay, and it needs CanvasFixe.fixer to exist already in the
        // loaded scene.
        TrickInputManager.manager.trickCanvas = CanvasFixe.fixer.canvas;
    }

    // Update is called once per frame
    void Update () {
		
	}

    IEnumerator StartGameplay(float delay)
    {
        yield return new WaitForSeconds(delay);
        Debug.Log("Gameplay Started");

        PlayerController.player.ResumePlayer();
    }
}

/*
 * Marks a ramp and the point where the next ramp goes. When anything enters its trigger, it
 * becomes the player's target and stops the player. It then rolls a ramp level and shows it on the
 * trick panels.
 */
using UnityEngine;

public class PlatformController : MonoBehaviour {

    public Transform spawnPoint;
    public int targetNum;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        PlayerController.player.targetPlatform = this;
        PlayerController.player.StopPlayer();

        // Stored both here and as the manager's targetRampNumber, the number every trick roll is
        // checked against.
        targetNum = TrickInputManager.manager.SetRampLevel();
        TrickInputManager.manager.targetRampNumber = targetNum;

        TrickInputManager.manager.UpdateLabel(targetNum);
    }

    private void SetRampLevel()
    {

    }
}

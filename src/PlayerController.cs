/*
 * Singleton player that runs right at moveSpeed. Stopping and resuming only switch moveSpeed
 * between 0 and initialSpeed; ramps call StopPlayer and the start script calls ResumePlayer.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

    public static PlayerController player;

    public float moveSpeed;
    public float initialSpeed;
    private Rigidbody2D myRigidbody;

    public PlatformController targetPlatform;

    // Use this for initialization
    void Start () {

        if (player == null)
        {
            player = this;
        }
        else if (player != this)
        {
            Destroy(gameObject);
        }

        myRigidbody = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
        // Overwrites only the horizontal velocity each frame and keeps the vertical one, so
        // gravity still acts while moving or stopped.
        myRigidbody.velocity = new Vector2(moveSpeed, myRigidbody.velocity.y);
	}

    public void StopPlayer()
    {
        Debug.Log("Player Movement Stopped");
        moveSpeed = 0;
    }

    public void ResumePlayer()
    {
        Debug.Log("Player Movement Resumed");
        moveSpeed = initialSpeed;
    }
}

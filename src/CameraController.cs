/*
 * Makes the camera follow the player on x and y by moving it each frame by however far the player
 * moved since the last frame, leaving z untouched.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public PlayerController thePlayer;

    private Vector3 lastPosition;
    private float distanceToMove;

    private float distanceX;
    private float distanceY;

    // Use this for initialization
    void Start () {
        thePlayer = FindObjectOfType<PlayerController>();

        lastPosition = thePlayer.transform.position;
    }
	
	// Update is called once per frame
	void Update () {
        // Works from per-frame deltas rather than absolute positions, so whatever offset the
        // camera had from the player at Start is kept.
        distanceX = thePlayer.transform.position.x - lastPosition.x;
        distanceY = thePlayer.transform.position.y - lastPosition.y;

        transform.position = new Vector3(transform.position.x + distanceX, transform.position.y + distanceY, transform.position.z);

        lastPosition = thePlayer.transform.position;
    }
}

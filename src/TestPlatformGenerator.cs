/*
 * Lays copies of one platform end to end. While behind generationPoint, it steps forward by the
 * platform's collider width and spawns a copy there, one per frame.
 */
using UnityEngine;

public class TestPlatformGenerator : MonoBehaviour {

    public GameObject platform;
    public Transform generationPoint;
    private float platformWidth;

	// Use this for initialization
	void Start () {
        // Collider width in local units, used as the step between copies.
        platformWidth = platform.GetComponent<BoxCollider2D>().size.x;
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.position.x < generationPoint.position.x)
        {
            transform.position = new Vector3(transform.position.x + platformWidth, transform.position.y, transform.position.z);
            Instantiate(platform, transform.position, transform.rotation);
        }
	}
}

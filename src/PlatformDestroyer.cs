using UnityEngine;

public class PlatformDestroyer : MonoBehaviour {

    public GameObject platformDestroyPoint;
	
	// Use this for initialization
	void Start () {
        // Looks the point up by name, so the scene needs an object called DestructionPoint.
        platformDestroyPoint = GameObject.Find("DestructionPoint");
	}

    // Update is called once per frame
    void Update () {
		
        // Ramps behind the destruction point are removed, keeping only nearby ones alive.
        if (transform.position.x < platformDestroyPoint.transform.position.x)
        {
            Destroy(gameObject);
        }
    }
}

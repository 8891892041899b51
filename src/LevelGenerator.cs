/*
 * Builds the track ahead of the player. Whenever this object is behind generationPoint on x, it
 * jumps to nextSpawn and places a random ramp there. It then moves nextSpawn to that ramp's own
 * spawnPoint so the next ramp starts where this one ends.
 */
using UnityEngine;

public class LevelGenerator : MonoBehaviour {

    public Transform initialSpawn;
    public Transform nextSpawn;
    public Transform generationPoint;

    public PlatformController[] baseRamps;

    private PlatformController rampToSpawn;
    private int platNum;

	// Use this for initialization
	void Start () {
        nextSpawn.position = initialSpawn.position;
	}

    // Update is called once per frame
    void Update () {
        if (transform.position.x < generationPoint.position.x)
        {
            transform.position = nextSpawn.position;
            GeneratePlatform();
        }
    }

    private void GeneratePlatform()
    {
        // Integer Random.Range excludes its max, so with three ramps platNum is 0, 1 or 2.
        platNum = Random.Range(0, baseRamps.Length);
        rampToSpawn = Instantiate(baseRamps[platNum], transform.position, transform.rotation);
        nextSpawn.position = rampToSpawn.spawnPoint.position;
    }
}

using UnityEngine;

public class TestingScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetButtonDown("Enter"))
        {
            // Logs a value between 0 and 1 each time the Enter button is pressed.
            float randomChance = Random.value;
            Debug.Log("Num = " + randomChance);
        }

    }
}

using UnityEngine;
using UnityEngine.UI;

public class MaskScript : MonoBehaviour {

    public Mask mask;

    // Use this for initialization
    void Start () {
        // The mask is switched on at runtime, so it may be left off while editing.
        mask.enabled = true;		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

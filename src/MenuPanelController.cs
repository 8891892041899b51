using UnityEngine;

/// <summary>
/// Holds only the Animator that MainMenuManager triggers when panels slide.
/// </summary>
public class MenuPanelController : MonoBehaviour {

    public Animator anim;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

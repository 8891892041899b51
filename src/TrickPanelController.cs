using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The button arrays are grouped by trick level one to five, each group being a separate array.
/// </summary>
public class TrickPanelController : MonoBehaviour {

    public Animator anim;
    public Text labelText;

    public Button[] lvl1Buttons;
    public Button[] lvl2Buttons;
    public Button[] lvl3Buttons;
    public Button[] lvl4Buttons;
    public Button[] lvl5Buttons;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

/*
 * Invokes the click handlers of whichever button was last registered when Escape is pressed, which
 * is also the Android back button, so each screen's back action can be swapped in through
 * SetBackButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackButtonHandler : MonoBehaviour {

    public Button curBackButton;
    public static BackButtonHandler handler;

	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            curBackButton.onClick.Invoke();
        }
    }

    public void SetBackButton(Button newButton)
    {
        curBackButton = newButton;
    }
}

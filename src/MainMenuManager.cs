/*
 * Drives the main menu's sliding panels. OpenPanel slides the current panel out to the left and
 * the chosen one in from the right. ResetPanels puts them back using prevPanel, which callers
 * record through SetPrevPanel. SwitchButtonState flips each main button's interactable flag, so
 * two calls restore the original state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour {

    public static MainMenuManager manager;
    public MenuPanelController[] panels;
    public Button[] mainButtons;

    /// <summary>
    /// Panel to bring back on reset; 0 is the main panel, the one OpenPanel slides out for Shop,
    /// Options and About.
    /// </summary>
    public int prevPanel;

    // Use this for initialization
    void Start () {
        if (manager == null)
        {
            manager = this;
        }
        else if (manager != this)
        {
            Destroy(gameObject);
        }
	}

    public void SetPrevPanel(int num)
    {
        prevPanel = num;
    }

    public void SwitchButtonState()
    {
        for (int i = 0; i < mainButtons.Length; ++i)
        {
            mainButtons[i].interactable = !mainButtons[i].interactable;
        }
    }

    // Selection Methods

    // 1 = Shop, 2 = Options, 3 = About, 4 = Credits, 5 = Contact
    public void OpenPanel(int panelNum)
    {
        // panelNum is also the index into panels, so panels needs the main panel at 0 and entries
        // up to 5; Credits and Contact open from About, so About at index 3 is the panel slid out
        // for them.
        switch (panelNum)
        {
            // SkateShop
            case 1:
                Debug.Log("SkateShop Selected");
                panels[0].anim.SetTrigger("MiddleLeft");
                panels[panelNum].anim.SetTrigger("RightMiddle");
                break;

            // Options
            case 2:
                Debug.Log("Options Selected");
                panels[0].anim.SetTrigger("MiddleLeft");
                panels[panelNum].anim.SetTrigger("RightMiddle");
                break;

            // About
            case 3:
                Debug.Log("About Selected");
                panels[0].anim.SetTrigger("MiddleLeft");
                panels[panelNum].anim.SetTrigger("RightMiddle");
                break;

            // Credits - from About
            case 4:
                Debug.Log("Credits Selected");
                panels[3].anim.SetTrigger("MiddleLeft");
                panels[panelNum].anim.SetTrigger("RightMiddle");
                break;

            // Contact - from About
            case 5:
                Debug.Log("Contact Selected");
                panels[3].anim.SetTrigger("MiddleLeft");
                panels[panelNum].anim.SetTrigger("RightMiddle");
                break;

            default:
                Debug.LogError("Error selecting panel.");
                break;
        }
    }

    public void ResetPanels(int currentPanel)
    {
        Debug.Log("Resetting Panels");
        // From the main panel both panels go straight to Idle; otherwise the previous panel slides
        // back in from the left while the current one idles. Example: Credits (4) opened from
        // About (3), with prevPanel 3, slides panels[3] back and sets panels[4] to Idle.
        if (prevPanel == 0)
        {
            panels[prevPanel].anim.SetTrigger("Idle");
            panels[currentPanel].anim.SetTrigger("Idle");
        }
        else
        {
            panels[prevPanel].anim.SetTrigger("LeftMiddle");
            panels[currentPanel].anim.SetTrigger("Idle");
        }
    }

    public void OpenCredits()
    {
        Debug.Log("Credits Opened");
    }
}

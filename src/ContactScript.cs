/*
 * Button handlers that pass each configured string straight to Application.OpenURL, so each needs
 * a scheme such as mailto: or https:.
 */
using UnityEngine;

public class ContactScript : MonoBehaviour {

    public string email;
    public string twitter;
    public string patreon;
	
    public void OpenTwitter()
    {
        Application.OpenURL(twitter);
    }

    public void OpenEmail()
    {
        Application.OpenURL(email);
    }

    public void OpenPatreon()
    {
        Application.OpenURL(patreon);
    }
}

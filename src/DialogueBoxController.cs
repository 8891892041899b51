/*
 * Shows one confirm dialogue whose message and confirm action are chosen by a numeric type.
 * DisplayDialogue sets the type and text before triggering the slide-in. HideDialogue triggers the
 * slide-out and, half a second later, resets the type to 0 and its text. The delay lets the exit
 * animation play with the old text still showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueBoxController : MonoBehaviour {

    public Animator anim;
    public BackButtonHandler backHandle;
    public DialogueBoxController manager;

    /// <summary>
    /// Index into message and the value ConfirmDialogue switches on, so message needs an entry for
    /// every type passed to DisplayDialogue.
    /// </summary>
    public int dialogueType;

    public Text dialogueText;
    public Text optionOneText;
    public Text optionTwoText;

    public string[] message;

    public string[] optionOneStrings;
    public string[] optionTwoStrings;

    void Start () {
        
	}

    public void DisplayDialogue(int type)
    {
        // A reset still pending from the last hide would overwrite this dialogue.
        StopAllCoroutines();
        dialogueType = type;

        UpdateText();

        anim.SetTrigger("UpMiddle");
    }

    void UpdateText()
    {
        // An index outside message's bounds throws here, before the slide-in trigger is set.
        dialogueText.text = message[dialogueType];
    }

    public void HideDialogue()
    {
        anim.SetTrigger("MiddleUp");
        StartCoroutine(ResetDialogue());
    }

    IEnumerator ResetDialogue()
    {
        yield return new WaitForSeconds(0.5f);
        dialogueType = 0;
        UpdateText();
    }

    public void ConfirmDialogue()
    {
        switch (dialogueType)
        {
            // Reset Ramps
            case 0:
                HideDialogue();
                break;

            // Quit Game
            case 1:
                // Application.Quit has no effect in the editor, so there the dialogue simply stays
                // up.
                Application.Quit();
                break;

            // Difficulty Normal/Hard
            case 2:
                HideDialogue();
                break;

            default:
                Debug.LogError("Error setting confirm dialogue");
                HideDialogue();
                break;
        }
    }
}

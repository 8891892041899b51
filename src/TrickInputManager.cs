/*
 * Persistent singleton that runs the trick phase at a ramp. A ramp's trigger gets a target number
 * from SetRampLevel and shows it with UpdateLabel, and SelectTrick slides a trick panel in. A
 * trick button then calls FlipTrick or a sibling, which rolls a number and adds the matching stat
 * from StatsManager and debugModifier. The trick succeeds when that sum reaches targetRampNumber,
 * and success grants XP and slides the panels back.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrickInputManager : MonoBehaviour {

    public static TrickInputManager manager;
    public Canvas trickCanvas;

    /// <summary>
    /// Index 0 is the trick-type chooser and 1 to 4 are the Flip, Grind, Grab and Other panels,
    /// matching SelectTrick's type numbers.
    /// </summary>
    public TrickPanelController[] trickPanels;

    /// <summary>
    /// All min/max pairs are indexed by level and used with integer Random.Range, so each max is
    /// exclusive. The ramp pair is indexed by the player's level and the trick pairs by the level
    /// passed to each trick method.
    /// </summary>
    public int[] rampMin;
    public int[] rampMax;

    public int[] flipMin;
    public int[] flipMax;
    public int[] grindMin;
    public int[] grindMax;
    public int[] grabMin;
    public int[] grabMax;
    public int[] otherMin;
    public int[] otherMax;

    public int totalNumber;
    public int trickNumber;

    private int rampNum;
    public int targetRampNumber;

    /// <summary>
    /// Added to every non-special roll, so a large value makes those tricks pass regardless of the
    /// roll.
    /// </summary>
    public int debugModifier;

    // Use this for initialization
    void Start () {
        if (manager == null)
        {
            DontDestroyOnLoad(this.gameObject);
            manager = this;
        }
        else if (manager != this)
        {
            Destroy(gameObject);
        }
	}

    public void UpdateLabel(int rampLvl)
    {
        // Ramp levels are counted from 0, so level 0 displays as Ramp Lvl: 1.
        rampLvl += 1;
        for (int i = 0; i < trickPanels.Length; ++i)
        {
            trickPanels[i].labelText.text = "Ramp Lvl: " + rampLvl;
        }
    }

    public void ClearLabel()
    {
        for (int i = 0; i < trickPanels.Length; ++i)
        {
            trickPanels[i].labelText.text = "Ramp Lvl: ";
        }
    }

    // 1 = Flip, 2 = Grind, 3 = Grab, 4 = Other
    public void SelectTrick(int type)
    {
        // type is also the panel index, so type 3 slides trickPanels[0] out and trickPanels[3] in.
        switch (type)
        {
            // Flip
            case 1:
                trickPanels[0].anim.SetTrigger("SlideLeft");
                trickPanels[type].anim.SetTrigger("RightMiddle");
                break;

            // Grind
            case 2:
                trickPanels[0].anim.SetTrigger("SlideLeft");
                trickPanels[type].anim.SetTrigger("RightMiddle");
                break;

            // Grab
            case 3:
                trickPanels[0].anim.SetTrigger("SlideLeft");
                trickPanels[type].anim.SetTrigger("RightMiddle");
                break;

            // Other
            case 4:
                trickPanels[0].anim.SetTrigger("SlideLeft");
                trickPanels[type].anim.SetTrigger("RightMiddle");
                break;

            default:
                Debug.LogError("Error: Trick Type set incorrectly");
                break;
        }
    }

    public void ResetPanels(int type)
    {
        Debug.Log("Resetting Panels");
        // type must be the same index SelectTrick used, or the open panel is left where it is.
        trickPanels[0].anim.SetTrigger("Idle");
        trickPanels[type].anim.SetTrigger("Idle");
    }

    public int SetRampLevel()
    {
        // Both bounds come from playerStats[0], the player's level; with rampMin 2 and rampMax 5
        // at that level the result is 2, 3 or 4.
        rampNum = Random.Range(rampMin[StatsManager.manager.playerStats[0]], rampMax[StatsManager.manager.playerStats[0]]);
        
        return rampNum;
    }

    public void FlipTrick(int level)
    {
        // level picks this roll range here and later the XP range in StatsManager.GiveXP.
        trickNumber = Random.Range(flipMin[level], flipMax[level]);
        TestTrick(TrickType.Flip, level);
    }

    public void GrindTrick(int level)
    {
        trickNumber = Random.Range(grindMin[level], grindMax[level]);
        TestTrick(TrickType.Grind, level);
    }

    public void GrabTrick(int level)
    {
        trickNumber = Random.Range(grabMin[level], grabMax[level]);
        TestTrick(TrickType.Grab, level);
    }

    public void OtherTrick(int level)
    {
        trickNumber = Random.Range(otherMin[level], otherMax[level]);
        TestTrick(TrickType.Other, level);
    }

    private void TestTrick(TrickType type, int level)
    {
        // Each type adds its own stat: playerStats[1] for Flip, [2] for Grind, [3] for Grab, [4]
        // for Other. Example: roll 4, stat 2, debugModifier 0 gives 6, which passes a target of 6
        // but fails 7.
        switch (type)
        {
            // Flip
            case TrickType.Flip:
                int flipTest = trickNumber + StatsManager.manager.playerStats[1] + debugModifier;
                if (flipTest >= targetRampNumber)
                {
                    TrickSuccess(type, level);
                }
                else
                {
                    TrickFailure(type);
                }
                break;

            // Grind
            case TrickType.Grind:
                int grindTest = trickNumber + StatsManager.manager.playerStats[2] + debugModifier;
                if (grindTest >= targetRampNumber)
                {
                    TrickSuccess(type, level);
                }
                else
                {
                    TrickFailure(type);
                }
                break;

            // Grab
            case TrickType.Grab:
                int grabTest = trickNumber + StatsManager.manager.playerStats[3] + debugModifier;
                if (grabTest >= targetRampNumber)
                {
                    TrickSuccess(type, level);
                }
                else
                {
                    TrickFailure(type);
                }
                break;

            // Other
            case TrickType.Other:
                int otherTest = trickNumber + StatsManager.manager.playerStats[4] + debugModifier;
                if (otherTest >= targetRampNumber)
                {
                    TrickSuccess(type, level);
                }
                else
                {
                    TrickFailure(type);
                }
                break;

            // Special
            case TrickType.Special:
                // Special skips the roll and succeeds.
                TrickSuccess(type, level);
                break;

            default:
                Debug.LogError("Error: Trick Type set incorrectly");
                break;
        }
    }

    private void TrickSuccess(TrickType type, int level)
    {
        Debug.Log("Trick Succeeded!");
        // Each normal type resets the panel at the same index SelectTrick opened, through the
        // stored singleton; Special grants XP and leaves the panels as they are.
        switch (type)
        {
            // Flip
            case TrickType.Flip:
                // Give XP
                StatsManager.manager.GiveXP(level);
                // Reset Panels
                manager.ResetPanels(1);
                break;

            // Grind
            case TrickType.Grind:
                // Give XP
                StatsManager.manager.GiveXP(level);
                // Reset Panels
                manager.ResetPanels(2);
                break;

            // Grab
            case TrickType.Grab:
                // Give XP
                StatsManager.manager.GiveXP(level);
                // Reset Panels
                manager.ResetPanels(3);
                break;

            // Other
            case TrickType.Other:
                // Give XP
                StatsManager.manager.GiveXP(level);
                // Reset Panels
                manager.ResetPanels(4);
                break;

            // Special
            case TrickType.Special:
                // Give XP
                StatsManager.manager.GiveXP(level);
                // Dont reset panels
                break;

            default:
                Debug.LogError("Error: Trick Type set incorrectly");
                break;
        }

    }

    private void TrickFailure(TrickType type)
    {
        Debug.Log("Trick Failed!");
        switch (type)
        {
            // Flip
            case TrickType.Flip:
                
                break;

            // Grind
            case TrickType.Grind:
                
                break;

            // Grab
            case TrickType.Grab:
                
                break;

            // Other
            case TrickType.Other:
                
                break;

            // Special
            case TrickType.Special:
                
                break;

            default:
                Debug.LogError("Error: Trick Type set incorrectly");
                break;
        }
    }

    /// <summary>
    /// Each normal kind uses the stat index and panel index one above its position here, so Flip
    /// pairs with 1 and Other with 4.
    /// </summary>
    private enum TrickType
    {
        Flip,
        Grind,
        Grab,
        Other,
        Special
    }
}

/*
 * Persistent singleton holding player stats and XP. GiveXP adds a random amount from the range for
 * the given level. It then checks whether the running total reaches the requirement for the
 * current level, stored in playerStats[0].
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsManager : MonoBehaviour {

    public static StatsManager manager;

    public int playerLevel;
    public int[] playerStats;

    public int playerXP;
    public int[] playerXPMin;
    public int[] playerXPMax;
    public int[] playerXPRequirements;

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
	
	// Update is called once per frame
	void Update () {
		
	}

    public void GiveXP(int level)
    {
        // The max is exclusive: min 5 and max 10 give 5 to 9.
        int randomXP = Random.Range(playerXPMin[level], playerXPMax[level]);
        playerXP += randomXP;

        Debug.Log("Gave player " + randomXP + "XP. New XP total is " + playerXP);

        CheckXP();
    }

    private void CheckXP()
    {
        // XP is not reduced on level-up, so each requirement is compared with the total, and at
        // most one level is gained per call.
        if (playerXP >= playerXPRequirements[playerStats[0]])
        {
            LevelUP();
        }
    }

    private void LevelUP()
    {
        playerStats[0]++;
        Debug.Log("Player Leveled Up!");
    }
}

/*
 * Drives the player's race HUD. Each frame it writes the lap label from the static LapNo, which
 * the per-level LapManager controllers set. It then ranks the player against opponentCars and
 * stores the result in the static posit, which the LapManager finish checks read.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    [Header("Selected Player")]
    public GameObject[] selectedPlayer;

    int selected = 0;

    /// <summary>
    /// All racing LapManagers, the player's included; Start takes element 0 as the player's, so the
    /// player's car must come first.
    /// </summary>
    public LapManager[] opponentCars;

    int Playerposition;

    int PlayerCurrentLap;

    GameObject playerCurrentWaypoint;

    public LapManager playerLap;
    public UILabel lapText;
    public UILabel playerPosText;
    /// <summary>
    /// Static fields keep their values across scene loads, which is why Start zeroes both.
    /// </summary>
    public static int posit = 0;
    public static int LapNo = 0;
	// Use this for initialization
	void Start ()
    {
        LapNo = 0;
        posit = 0;
        // Any playerLap assigned in the Inspector is overwritten here.
        playerLap = opponentCars[0];
	}

    /// <summary>
    /// Restores normal game speed by setting the time scale back to 1.
    /// </summary>
    private void RestTimeScale()
    {
        Time.timeScale = 1;
    }
	
	// Update is called once per frame
	void Update ()
    {
        
        if (GlobalScripts.CurrLevelIndex == 0)
        {
            // Level 0 shows LapNo over TotalLaps directly.
            lapText.text = "[" + LapNo.ToString() + " / " + playerLap.TotalLaps.ToString() +"]";
        }
        // For levels 1–4 the denominator is TotalLaps plus the level index, which equals the
        // highest LapNo that level's controller writes when TotalLaps is 1. For example, level 2
        // with TotalLaps 1 ends at [3 / 3]. LapNo values outside each listed range leave the label
        // unchanged.
        if (GlobalScripts.CurrLevelIndex == 1 && LapNo == 0)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 1).ToString() + "]";
            
        }
        else if (GlobalScripts.CurrLevelIndex == 1 && LapNo == 1)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 1).ToString() + "]";
        }
        else if (GlobalScripts.CurrLevelIndex == 1 && LapNo == 2)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 1).ToString() + "]";
        }
        if (GlobalScripts.CurrLevelIndex == 2 && LapNo == 0)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 2).ToString() + "]";

        }
        else if (GlobalScripts.CurrLevelIndex == 2 && LapNo == 1)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 2).ToString() + "]";
        }
        else if (GlobalScripts.CurrLevelIndex == 2 && LapNo == 2)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 2).ToString() + "]";
        }
        else if (GlobalScripts.CurrLevelIndex == 2 && LapNo == 3)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 2).ToString() + "]";
        }
        if (GlobalScripts.CurrLevelIndex == 3 && LapNo == 0)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 3).ToString() + "]";

        }
        else if (GlobalScripts.CurrLevelIndex == 3 && LapNo == 1)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 3).ToString() + "]";
        }
        else if (GlobalScripts.CurrLevelIndex == 3 && LapNo == 2)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 3).ToString() + "]";
        }
        else if (GlobalScripts.CurrLevelIndex == 3 && LapNo == 3)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 3).ToString() + "]";
        }
        else if (GlobalScripts.CurrLevelIndex == 3 && LapNo == 4)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 3).ToString() + "]";
        }
        if (GlobalScripts.CurrLevelIndex == 4 && LapNo == 0)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 4).ToString() + "]";

        }
        else if (GlobalScripts.CurrLevelIndex == 4 && LapNo == 1)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 4).ToString() + "]";
        }
        else if (GlobalScripts.CurrLevelIndex == 4 && LapNo == 2)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 4).ToString() + "]";
        }
        else if (GlobalScripts.CurrLevelIndex == 4 && LapNo == 3)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 4).ToString() + "]";
        }
        else if (GlobalScripts.CurrLevelIndex == 4 && LapNo == 4)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 4).ToString() + "]";
        }
        else if (GlobalScripts.CurrLevelIndex == 4 && LapNo == 5)
        {
            lapText.text = "[" + LapNo.ToString() + " / " + (playerLap.TotalLaps + 4).ToString() + "]";
        }
        
        // Ranks from the player's lap state; because the player is also in opponentCars, the
        // comparison skips it by reference.
        posit = playerLap.CompareDistanceToOthers (opponentCars);
        playerPosText.text = posit.ToString();
	}
}

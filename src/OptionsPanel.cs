/*
 * Tracks XP for the current encounter and the party's lifetime total, which persists in
 * PlayerPrefs under "PlayerXP". BattleSetUp raises the encounter XP as enemies are added, and Flee
 * lowers it. BattleOver splits the encounter XP across the party, adds the share to the total,
 * saves it, redraws the labels and resets the encounter.
 */
using TMPro;
using UnityEngine;

public class OptionsPanel : MonoBehaviour
{
    /// <summary>
    /// Fixed divisor for the share each party member gets.
    /// </summary>
    int partySize = 5;
    /// <summary>
    /// XP of the current encounter, not yet awarded.
    /// </summary>
    [SerializeField]
    int XP;
    [SerializeField]
    int TotalXP;
    [SerializeField]
    TMP_Text xp;
    [SerializeField]
    TMP_Text level;

    public int SetXP { set { XP = value; } }

    public int GetXP { get { return XP; } }

    void Start()
    {
        TotalXP = PlayerPrefs.GetInt("PlayerXP", 0);
        xp.text = "EXP: " + TotalXP.ToString();
        level.text = GetPlayerLevel();
    }

    [ContextMenu("Clear Prefs")]
    public void ClearPrefs()
    {
        // Wipes every PlayerPrefs key for the app, including the stored total; the labels update
        // only on the next Start or BattleOver.
        PlayerPrefs.DeleteAll();
    }

    public void BattleOver()
    {
        // Integer division drops the remainder: 1,100 encounter XP gives 220 each.
        TotalXP += (XP / partySize);
        xp.text = "EXP: " + TotalXP.ToString();
        level.text = GetPlayerLevel();
        XP = 0; 
        PlayerPrefs.SetInt("PlayerXP", TotalXP);
        PlayerPrefs.Save();
    }

    public void Flee()
    {
        if (FindObjectOfType<SpeedList>().GetTarget == null || !FindObjectOfType<SpeedList>().GetCombat)
            return;

        // Removing the fleeing creature's XP before dropping it means a fled enemy awards nothing.
        XP -= FindObjectOfType<SpeedList>().GetTarget.GetComponent<SetEnemy>().CurrentEnemy.CR.XP;

        FindObjectOfType<SpeedList>().RemoveTarget();
    }

    string GetPlayerLevel()
    {
        int playerLevel = 1;

        // Each case checks the total against a level threshold. Totals from 1 to 299 and negative
        // values match no case and keep the default of 1. Example: 1,000 falls in the 900 to 2,699
        // range, giving level 3.
        switch (TotalXP)
        {
            case 0:
                playerLevel = 1;
                break;

            case var i when i >= 300 && i < 900:
                playerLevel = 2;
                break;
            case var i when i >= 900 && i < 2700:
                playerLevel = 3;
                break;
            case var i when i >= 2700 && i < 6500:
                playerLevel = 4;
                break;
            case var i when i >= 6500 && i < 14000:
                playerLevel = 5;
                break;
            case var i when i >= 14000 && i < 23000:
                playerLevel = 6;
                break;
            case var i when i >= 23000 && i < 34000:
                playerLevel = 7;
                break;
            case var i when i >= 34000 && i < 48000:
                playerLevel = 8;
                break;
            case var i when i >= 48000 && i < 64000:
                playerLevel = 9;
                break;
            case var i when i >= 64000 && i < 85000:
                playerLevel = 10;
                break;
            case var i when i >= 85000 && i < 100000:
                playerLevel = 11;
                break;
            case var i when i >= 100000 && i < 120000:
                playerLevel = 12;
                break;
            case var i when i >= 120000 && i < 140000:
                playerLevel = 13;
                break;
            case var i when i >= 140000 && i < 165000:
                playerLevel = 14;
                break;
            case var i when i >= 165000 && i < 195000:
                playerLevel = 15;
                break;
            case var i when i >= 195000 && i < 225000:
                playerLevel = 16;
                break;
            case var i when i >= 225000 && i < 265000:
                playerLevel = 17;
                break;
            case var i when i >= 265000 && i < 305000:
                playerLevel = 18;
                break;
            case var i when i >= 305000 && i < 355000:
                playerLevel = 19;
                break;
            case var i when i >= 355000:
                playerLevel = 20;
                break;
        }

        // The line break puts the number under the word Level.
        return string.Format("Level\n{0}", playerLevel);
    }
}

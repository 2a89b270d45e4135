/*
 * Rolls dice from three input fields and keeps a short log of results, with the newest on top.
 * Saving throws made through MathHelp also reach the log, because the event listener adds their
 * raw d20 roll. ToggleImage and ChangeImage show the icon of the creature SpeedList currently
 * targets, and CloseAPP quits the application.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Buttons : MonoBehaviour
{
    [Header("Picture")]
    [SerializeField]
    GameObject Picture;

    [Header("Dice Roll")]
    [SerializeField]
    TMP_InputField DiceAmount;
    [SerializeField]
    TMP_InputField DiceFaces;
    [SerializeField]
    TMP_InputField DiceMod;
    [Space(10)]
    [SerializeField]
    TMP_Text RollOutPut;

    /// <summary>
    /// At most MaxRollsToLog lines stay visible; the oldest is dropped first.
    /// </summary>
    [SerializeField]
    int MaxRollsToLog = 6;

    List<string> Rolls = new List<string>();
    /// <summary>
    /// Text of the latest manual roll, or its error message, read by the parameterless ShowOutPut.
    /// </summary>
    string CurrentRoll;

    /// <summary>
    /// The listener is added on every enable and removed on disable or destroy, so each
    /// saving-throw roll shows once.
    /// </summary>
    void OnEnable()
    {
        MathHelp.RollingDice.AddListener(ShowOutPut);
    }

    void OnDisable()
    {
        MathHelp.RollingDice.RemoveListener(ShowOutPut);
    }

    public void RollDice()
    {
        if (string.IsNullOrEmpty(DiceAmount.text) || string.IsNullOrEmpty(DiceFaces.text))
        {
            CurrentRoll = "<color=red> Must Assign face value and amount </color>\n";
        }
        else
        {
            // The modifier is the starting total, and a blank modifier counts as 0.
            int fullRoll = string.IsNullOrEmpty(DiceMod.text) ? 0 : int.Parse(DiceMod.text);

            for (int i = 0; i < int.Parse(DiceAmount.text); i++)
            {
                // Random.Range with ints excludes its upper bound, so faces + 1 gives 1 to faces;
                // 2d6 with a modifier of 3 lands between 5 and 15.
                fullRoll += Random.Range(1, int.Parse(DiceFaces.text) + 1);
            }

            CurrentRoll = string.Format("Rolled <color=green>{0}</color>\n", fullRoll);
        }

        ShowOutPut();
    }

    void ShowOutPut()
    {
        Rolls.Add(CurrentRoll);
        if (Rolls.Count > MaxRollsToLog)
        {
            Rolls.RemoveAt(0);
        }

        RollOutPut.text = string.Empty;
        // Walking backwards writes the newest roll first.
        for (int i = Rolls.Count; i > 0; i--)
        {
            RollOutPut.text += Rolls[i - 1];
        }
    }

    /// <summary>
    /// Does the same log update for a roll passed in by the RollingDice event.
    /// </summary>
    void ShowOutPut(int roll)
    {
        Rolls.Add(string.Format("Rolled <color=green>{0}</color>\n",roll));
        if (Rolls.Count > MaxRollsToLog)
        {
            Rolls.RemoveAt(0);
        }

        RollOutPut.text = string.Empty;
        for (int i = Rolls.Count; i > 0; i--)
        {
            RollOutPut.text += Rolls[i - 1];
        }
    }
    public void ToggleImage()
    {
        if (FindObjectOfType<SpeedList>().GetTarget == null)
        {
            // With no target, the picture is hidden rather than toggled.
            Picture.SetActive(false);
            return;
        }
        Picture.GetComponentInChildren<Image>().sprite = FindObjectOfType<SpeedList>().GetTarget.GetComponent<SetEnemy>().CurrentEnemy.Icon;
        // The sprite is refreshed before each toggle, so reopening the picture shows the current
        // target's icon.
        Picture.SetActive(!Picture.activeSelf);
    }

    public void ChangeImage()
    {
        Picture.GetComponentInChildren<Image>().sprite = FindObjectOfType<SpeedList>().GetTarget.GetComponent<SetEnemy>().CurrentEnemy.Icon;
    }

    public void CloseAPP()
    {
        Application.Quit();
    }
}

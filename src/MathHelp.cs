/*
 * Computes ability modifiers and d20 saving throws; each saving throw raises RollingDice with the
 * bare roll.
 */
using UnityEngine;
using UnityEngine.Events;

public static class MathHelp
{
    public static RollEvent RollingDice = new RollEvent();

    public static int GetMod(int score)
    {
        // Float division followed by Floor rounds down: a score of 9 gives -1, where integer
        // division would give 0.
        return (int)Mathf.Floor((score - 10) / 2f);
    }
    
    public static int SavingThrow(int ability)
    {
        int roll = Random.Range(1, 21);
        RollingDice?.Invoke(roll);
        return roll + GetMod(ability);
    }
    

}

[System.Serializable]
public class RollEvent : UnityEvent<int> { } 

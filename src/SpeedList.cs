/*
 * Tracks the player and enemy objects of one encounter and runs its turn order. StartCombat merges
 * players and enemies, sorts them by initiative, swaps the start-page objects for the in-battle
 * page and hands out the first turn. NextCombat then moves the turn along AllCreatures, wrapping
 * at the end. RemoveTarget and EndCombat take enemies out of the lists and destroy them, and the
 * target is whichever object last called SetTarget.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SpeedList : MonoBehaviour
{
    [Header("Players")]
    [SerializeField] List<GameObject> PC;

    [Header("Enemys")]
    [SerializeField] List<GameObject> Enemies;
    [SerializeField] GameObject EnemyContainer;
    [SerializeField] GameObject Target;

    [Header("Variables")]
    bool CombatStarted = false;
    int CurrentTurn;
    [SerializeField] List<GameObject> AllCreatures;

    [Header("In Combat")]
    [SerializeField] List<GameObject> StartBattlePage;
    [SerializeField] GameObject InBattlePage;

    public GameObject GetEnemyContainer { get { return EnemyContainer; } }
    /// <summary>
    /// Returns the live list, so enemies added through it are the ones StartCombat later reads.
    /// </summary>
    public List<GameObject> SetEnemies { get { return Enemies; } }


    public void SetTarget(GameObject target)
    {
        Target = target;
    }
    public GameObject GetTarget { get { return Target; } }

    public bool GetCombat { get { return CombatStarted; } }

    public void StartCombat()
    {
        if (CombatStarted)
            return;
        AllCreatures = new List<GameObject>();
        // Starting at -1 lets the NextCombat call at the end give the first turn to index 0
        // without switching off an earlier turn.
        CurrentTurn = -1;
        for (int i = 0; i < PC.Count; i++)
        {
            AllCreatures.Add(PC[i]);
        }
        for (int i = 0; i < Enemies.Count; i++)
        {
            AllCreatures.Add(Enemies[i]);
        }

        // OrderByDescending is a stable sort, so creatures with equal initiative keep their list
        // order, with players before enemies.
        AllCreatures = AllCreatures.OrderByDescending(ac => ac.GetComponent<InitCheck>().GetInitiative).ToList();
        CombatStarted = true;
        for (int i = 0; i < StartBattlePage.Count; i++)
        {
            StartBattlePage[i].SetActive(false);
        }
        InBattlePage.SetActive(true);

        NextCombat();

    }

    public void NextCombat()
    {
        if (!CombatStarted)
            return;
        if (CurrentTurn >= 0)
            AllCreatures[CurrentTurn].GetComponent<InitCheck>().ToggleTurn(false);
        CurrentTurn++;
        // Past the last index the turn wraps to 0; with three creatures, turn 2 moves to 0.
        if (AllCreatures.Count - 1 < CurrentTurn)
            CurrentTurn = 0;
        AllCreatures[CurrentTurn].GetComponent<InitCheck>().ToggleTurn(true);
    }

    public void RemoveTarget()
    {
        if (!CombatStarted)
        {
            Enemies.Remove(Target);
            Destroy(Target);
            return;
        }
        // Removing a creature at or before the current index shifts the turn down one index, so
        // the next NextCombat lands on the creature after the one removed.
        if (AllCreatures.IndexOf(Target) <= CurrentTurn)
            CurrentTurn--;
        Enemies.Remove(Target);
        AllCreatures.Remove(Target);
        Destroy(Target);
    }

    /// <summary>
    /// Both branches destroy every enemy and empty the list; player objects are kept.
    /// </summary>
    public void EndCombat()
    {
        if (CombatStarted)
        {
            if (CurrentTurn >= 0)
                AllCreatures[CurrentTurn].GetComponent<InitCheck>().ToggleTurn(false);
            CombatStarted = false;
            EnemyContainer.SetActive(false);
            foreach (GameObject go in Enemies)
            {
                Destroy(go);
            }
            Enemies.Clear();
            for (int i = 0; i < StartBattlePage.Count; i++)
            {
                StartBattlePage[i].SetActive(true);
            }
            InBattlePage.SetActive(false);
            FindObjectOfType<OptionsPanel>().BattleOver();
        }
        else
        {
            foreach (GameObject go in Enemies)
            {
                Destroy(go);
            }
            Enemies.Clear();
            EnemyContainer.SetActive(false);
            // The cleared monsters' XP leaves the pool with them.
            FindObjectOfType<OptionsPanel>().SetXP = 0;
        }


    }
}

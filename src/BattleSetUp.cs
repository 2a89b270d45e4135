/*
 * Fills two dropdowns, one for bosses and one for regular creatures, and adds the chosen creature
 * as an enemy button. Awake, when a save exists, replaces both inspector lists with creatures
 * converted from the saved data. Start then appends every Enemys asset under Resources/Enemies and
 * builds the options in list order, so each dropdown index matches its list index. OnClick adds
 * the creature's XP to the encounter total held by OptionsPanel.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class BattleSetUp : MonoBehaviour
{
    [Header("Boss Enemy")]
    [SerializeField]
    TMP_Dropdown BossOptions;
    /// <summary>
    /// Pairs a dropdown label with the creature it stands for; it is used for both the boss list
    /// and the regular list.
    /// </summary>
    [System.Serializable]
    public struct BossFights
    {
        public string Label;
        public Enemys Creatures;

        public BossFights(string label, Enemys creature)
        {
            this.Label = label;
            this.Creatures = creature;
        }
    }

    [SerializeField]
    List<BossFights> Bosses;
    [Header("Base Enemy")]
    [SerializeField]
    TMP_Dropdown WorldOptions;
    [SerializeField]
    List<BossFights> WorldCreatures;

    Object[] enemyAssets;
    [Space(10)]
    [SerializeField]
    GameObject EnemyButtonPrefab, EnemySide;

    private void Awake()
    {
        var result = SaveManager.Load();
        // Without a save, the inspector lists are kept and Start adds to them.
        if(result == null)
        {
            return;
        }

        // Replacing the inspector lists leaves saved creatures and asset creatures as the only
        // entries.
        Bosses = new List<BossFights>();
        WorldCreatures = new List<BossFights>();   

        foreach (var item in result.EnemyData)
        {
            if (item.Boss)
                Bosses.Add(new BossFights(item.Name, SaveManager.ConvertToSO(item)));
            else
                WorldCreatures.Add(new BossFights(item.Name, SaveManager.ConvertToSO(item)));
        }
    }

    void Start()
    {
        BossOptions.ClearOptions();
        WorldOptions.ClearOptions();

        List<string> options = new List<string>();

        // Start runs after Awake, so asset creatures come after saved ones in each list and
        // dropdown.
        enemyAssets = Resources.LoadAll("Enemies");

        foreach (var item in enemyAssets)
        {
            Enemys enemy = item as Enemys;

            if (enemy.Boss)
                Bosses.Add(new BossFights(enemy.Name, enemy));
            else
                WorldCreatures.Add(new BossFights(enemy.Name, enemy));
        }

        foreach (var item in Bosses)
        {
            options.Add(item.Label);
        }
        BossOptions.AddOptions(options);
        
        options.Clear();
        
        foreach (var item in WorldCreatures)
        {
            options.Add(item.Label);
        }
        WorldOptions.AddOptions(options);
    }

    public void OnClick(bool isBoss)
    {

        // No enemies can be added once combat has begun.
        if (FindObjectOfType<SpeedList>().GetCombat)
            return;
        // Nothing to add when the chosen list is empty.
        if ((isBoss ? Bosses : WorldCreatures).Count == 0)
            return;

        int xp = FindObjectOfType<OptionsPanel>().GetXP;
        GameObject container = FindObjectOfType<SpeedList>().GetEnemyContainer;
        container.SetActive(true);
        // The index comes from the dropdown and is valid because the options were built in list
        // order.
        Enemys enemy = isBoss ? Bosses[BossOptions.value].Creatures : WorldCreatures[WorldOptions.value].Creatures;

        GameObject enemyButton = Instantiate(EnemyButtonPrefab, container.transform);
        enemyButton.GetComponent<SetEnemy>().SetUp(enemy);
        FindObjectOfType<SpeedList>().SetEnemies.Add(enemyButton);

        // Example: an encounter total of 200 plus a creature worth 450 gives 650.
        xp += enemy.CR.XP;
        FindObjectOfType<OptionsPanel>().SetXP = xp;
    }
}

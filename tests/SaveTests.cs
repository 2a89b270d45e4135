/*
 * Checks that SaveManager gives back what it saved as an enemy object, that it reports deletes,
 * and that MathHelp.GetMod rounds. Every test here and in the scene tests starts with its own
 * empty save folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// The scripts share one static scene and one save folder: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets a fresh save folder: persistentDataPath follows XDG_CONFIG_HOME.</summary>
public abstract class FreshSave
{
    protected FreshSave()
    {
        // A new GUID folder for each test, so no save file or PlayerPrefs carry over from an
        // earlier test.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "encounter-tests", Guid.NewGuid().ToString()));
    }
}

public class SaveTests : FreshSave
{
    [Fact]
    public void SaveThenLoadGivesTheMonsterBackAsAnEnemysWithItsLists()
    {
        var data = new SaveData();
        data.EnemyData.Add(new SaveData.Enemy
        {
            Name = "Ogre", Boss = true, HP = 59, DEX = 8, CR = new Enemys.cr(2, 450, 2, 0.5f),
            Abilities = new List<Enemys.abilities> { new Enemys.abilities("Greatclub", "Melee", Enemys.actionType.Action) },
            Saving = new List<Enemys.saving>(), Skills = new List<Enemys.skills> { Enemys.skills.Athletics },
            Immunities = new List<Enemys.conditionImmunities>(), ImmuneDamage = new List<Enemys.damageTypes>(),
            ResistantDamage = new List<Enemys.damageTypes> { Enemys.damageTypes.Cold }, VulnerableDamage = new List<Enemys.damageTypes>(),
        });
        SaveManager.Save(data);

        // Load reads back what Save wrote, and ConvertToSO turns the first entry into the enemy
        // object whose values and lists are checked.
        var enemy = SaveManager.ConvertToSO(SaveManager.Load().EnemyData[0]);

        Assert.Equal(("Ogre", true, 59, 450, 0.5f), (enemy.Name, enemy.Boss, enemy.HP, enemy.CR.XP, enemy.CR.Gold));
        Assert.Equal("Greatclub", enemy.Abilities[0].Name);
        Assert.Equal(new[] { Enemys.skills.Athletics }, enemy.Skills);
        Assert.Equal(new[] { Enemys.damageTypes.Cold }, enemy.ResistantDamage);
    }

    [Fact]
    public void DeleteSaveRemovesTheFileAndLoadThenGivesNull()
    {
        Assert.Null(SaveManager.Load());
        // With nothing saved yet, DeleteSave is expected to give false and Load null.
        Assert.False(SaveManager.DeleteSave());
        SaveManager.Save(new SaveData());
        Assert.True(SaveManager.DeleteSave());
        Assert.Null(SaveManager.Load());
    }

    [Fact]
    public void GetModRoundsDown()
    {
        // The expected values are those of (score − 10) / 2 rounded down: 9 gives −0.5, so −1, and
        // 15 gives 2.5, so 2.
        Assert.Equal(new[] { -1, 0, 2 }, new[] { MathHelp.GetMod(9), MathHelp.GetMod(10), MathHelp.GetMod(15) });
    }
}

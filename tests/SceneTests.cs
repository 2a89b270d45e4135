/*
 * Drives the scene Host builds through the same typed lines a user enters. Results are read back
 * from the show output, from SpeedList and OptionsPanel, or from the save file. SceneTest builds
 * the scene after FreshSave has pointed storage at an empty folder, so each test starts with no
 * saved monsters and no XP. Tests that save a monster call Host.Build again so the rebuilt scene
 * offers it. Labels like Enemy1 follow SpeedList's current list, so they renumber when a monster
 * flees.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Runs the jobs through the scene the example builds, as typed lines.</summary>
public abstract class SceneTest : FreshSave
{
    /// <summary>
    /// These are the strings Color.ToString gives for Color.green and Color.red, as show prints
    /// them for an image's color.
    /// </summary>
    protected const string Green = "RGBA(0.000, 1.000, 0.000, 1.000)", Red = "RGBA(1.000, 0.000, 0.000, 1.000)";

    protected SceneTest() => Host.Build();

    protected static void Type(params string[] lines)
    {
        // Any line that prints something, an exception message included, fails the test at that
        // line.
        foreach (var line in lines) Assert.Equal("", Host.Do(line));
    }

    /// <summary>
    /// Splits each show line at its first ": " only, since values such as "Speed: 30ft" contain one
    /// too; a line without it maps to an empty value.
    /// </summary>
    protected static Dictionary<string, string> Screen() =>
        Host.Do("show").Split('\n').Select(l => l.Split(": ", 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");

    /// <summary>The form's lines for a monster with every required stat.</summary>
    protected static string[] Form(string name, bool boss = false, int xp = 100, string cr = "1") =>
        new[] { "Name " + name, "IsBoss " + boss, "AC 12", "HP 20", "STR 10", "DEX 10", "CON 10", "INT 10", "WIS 10", "CHA 10",
                "CR " + cr, "EXP " + xp, "Proff 2", "Gold 1" }.Select(l => "AddNewEnemy." + l).ToArray();

    protected static SpeedList Speed => Object.FindObjectOfType<SpeedList>();
    protected static int Pool => Object.FindObjectOfType<OptionsPanel>().GetXP;
}

public class FormTests : SceneTest
{
    [Fact]
    public void SaveMonsterWritesTheFormWithItsPicksAndClearsIt()
    {
        Type(Form("Ogre", true, 450));
        Type("AddNewEnemy.Size 3", "AddNewEnemy.Dark 60");
        // For each pick list, 2 and then 3 are added and Remove is clicked with 3 still picked, so
        // only 2 should be saved. Dropdown and button names differ, as Resistant and
        // AddResistantDmg do.
        foreach (var (list, add, remove) in new[] { ("Skills", "Skill", "Skill"), ("SavingThrows", "Save", "Save"), ("Immune", "Immune", "Immune"),
                     ("ImmuneDmg", "ImmuneDmg", "ImmuneDmg"), ("Resistant", "ResistantDmg", "ResistantDmg"), ("Vulnrable", "VulnrableDmg", "VulnrableDmg") })
            Type($"AddNewEnemy.{list} 2", $"AddNewEnemy.Add{add}", $"AddNewEnemy.{list} 3", $"AddNewEnemy.Add{add}", $"AddNewEnemy.Remove{remove}");
        // Roar is added and then removed by name, leaving Greatclub, whose type choice 1 should
        // save as Action.
        Type("AddNewEnemy.AbilityName Greatclub", "AddNewEnemy.Ability Melee", "AddNewEnemy.AbilityType 1", "AddNewEnemy.AddAbility",
             "AddNewEnemy.AbilityName Roar", "AddNewEnemy.Ability Loud", "AddNewEnemy.AddAbility", "AddNewEnemy.AbilityName Roar", "AddNewEnemy.RemoveAbility",
             "AddNewEnemy.SaveMonster");

        var ogre = SaveManager.Load().EnemyData.Single();
        Assert.Equal(("Ogre", true, Enemys.size.Large, 450, 60), (ogre.Name, ogre.Boss, ogre.Size, ogre.CR.XP, ogre.Darkvision));
        // The pick lists hold enum values; Cast<int> unboxes each one to its number so all six
        // compare the same way.
        foreach (IEnumerable picks in new IEnumerable[] { ogre.Skills, ogre.Saving, ogre.Immunities, ogre.ImmuneDamage, ogre.ResistantDamage, ogre.VulnerableDamage })
            Assert.Equal(new[] { 2 }, picks.Cast<int>());
        Assert.Equal(("Greatclub", Enemys.actionType.Action), (ogre.Abilities.Single().Name, ogre.Abilities.Single().ActionType));
        Assert.Equal(("", "False"), (Screen()["AddNewEnemy.Name"], Screen()["AddNewEnemy.IsBoss"]));
    }

    [Fact]
    public void BadStatsSaveNothingAndANamelessAbilityIsNotAdded()
    {
        Type(Form("Ogre"));
        // A bare field name empties AC. The error is expected in the Name field, and a non-numeric
        // AC must also save nothing.
        Type("AddNewEnemy.AC", "AddNewEnemy.SaveMonster");
        Assert.Equal("Recheck stats and try again", Screen()["AddNewEnemy.Name"]);
        Type("AddNewEnemy.AC ten", "AddNewEnemy.SaveMonster");
        Assert.Null(SaveManager.Load());

        // With no ability name, AddAbility adds nothing and leaves the typed text in place.
        Type("AddNewEnemy.Ability Loud", "AddNewEnemy.AddAbility");
        Assert.Equal("Loud", Screen()["AddNewEnemy.Ability"]);
        Type(Form("Ogre"));
        Type("AddNewEnemy.SaveMonster");
        Assert.Empty(SaveManager.Load().EnemyData.Single().Abilities);
    }
}

public class EncounterTests : SceneTest
{
    [Fact]
    public void OnClickAddsThePickedMonsterWithRolledInitiativeAndItsXP()
    {
        Type(Form("Ogre", true, 450));
        Type("AddNewEnemy.SaveMonster");
        Type(Form("Wolf", false, 50));
        Type("AddNewEnemy.SaveMonster");
        // Rebuilt so the dropdowns list the saved monsters; the world list also holds Goblin,
        // which no test saves.
        Host.Build();
        var screen = Screen();
        Assert.Equal("0 Ogre [Ogre]", screen["BattleSetUp.BossOptions"]);
        Assert.Equal("0 Wolf [Wolf, Goblin]", screen["BattleSetUp.WorldOptions"]);

        Type("BattleSetUp.OnClick true", "BattleSetUp.WorldOptions 1", "BattleSetUp.OnClick false");
        screen = Screen();
        Assert.Equal(("Ogre", "Goblin"), (screen["Enemy1.ShownName"], screen["Enemy2.ShownName"]));
        // The first number in the roll log is taken as the d20 rolled for the Goblin, whose
        // initiative should be that roll plus 2.
        int d20 = int.Parse(Regex.Match(screen["Buttons.RollOutPut"], @"\d+").Value);
        Assert.InRange(d20, 1, 20);
        Assert.Equal(d20 + 2, int.Parse(screen["Enemy2.Initiative"]));
        // 450 for the Ogre plus 50 for the Goblin.
        Assert.Equal(500, Pool);
    }

    [Fact]
    public void NothingIsAddedOnceCombatHasStarted()
    {
        Type("SpeedList.StartCombat", "BattleSetUp.OnClick false");
        Assert.Empty(Speed.SetEnemies);
        Assert.Equal(0, Pool);
    }

    [Fact]
    public void OnClickOnAMonsterShowsItsStatBlockAndPicture()
    {
        // With nothing saved, world option 0 is the Goblin, whose stat block and picture are
        // checked.
        Type("BattleSetUp.OnClick false", "Enemy1.OnClick", "Buttons.ToggleImage");
        var screen = Screen();
        Assert.Equal(("Speed: 30ft", "DEX\\n14\\n(2)", "Darkvision (60ft)", "Skills, Stealth"),
            (screen["EnemyStatBlock.Speed"], screen["EnemyStatBlock.DEX"], screen["EnemyStatBlock.Sight"], screen["EnemyStatBlock.Proficiencys"]));
        Assert.Contains("<b>Scimitar</b>: (<i>Action</i>)", screen["EnemyStatBlock.Abilites"]);
        // A missing key means that line's object is hidden, since show skips inactive objects.
        Assert.False(screen.ContainsKey("EnemyStatBlock.Immunities"));
        Assert.Same(Speed.SetEnemies[0], Speed.GetTarget);
        Assert.EndsWith(" Goblin", screen["Picture.Image"]);
    }

    [Fact]
    public void StatBlockShowsTheLinesAMonsterHas()
    {
        Type(Form("Naga"));
        // Option indexes 2, 10, 8, 3 and 2 are expected to name Constitution, Poisoned, Poison,
        // Fire and Cold.
        Type("AddNewEnemy.BaseSpeed 30", "AddNewEnemy.BurrowSpeed 10", "AddNewEnemy.SwimSpeed 40",
             "AddNewEnemy.SavingThrows 2", "AddNewEnemy.AddSave", "AddNewEnemy.Immune 10", "AddNewEnemy.AddImmune", "AddNewEnemy.ImmuneDmg 8", "AddNewEnemy.AddImmuneDmg",
             "AddNewEnemy.Resistant 3", "AddNewEnemy.AddResistantDmg", "AddNewEnemy.Vulnrable 2", "AddNewEnemy.AddVulnrableDmg", "AddNewEnemy.SaveMonster");
        Host.Build();
        Type("BattleSetUp.OnClick false", "Enemy1.OnClick");
        var screen = Screen();
        Assert.Equal("Speed: 30ft Burrow Speed: 10ft Swim Speed: 40ft", screen["EnemyStatBlock.Speed"]);
        Assert.Equal("Saving Throws, Constitution", screen["EnemyStatBlock.Proficiencys"]);
        Assert.Equal("Immnunities, Poisoned, Poison", screen["EnemyStatBlock.Immunities"]);
        Assert.Equal(("Resistant, Fire", "Vunerable, Cold"), (screen["EnemyStatBlock.Resistant"], screen["EnemyStatBlock.Vulnerable"]));
        // No sense was set, so the Sight line should be hidden.
        Assert.False(screen.ContainsKey("EnemyStatBlock.Sight"));
    }
}

public class CombatTests : SceneTest
{
    [Fact]
    public void CombatOrdersByInitiativeAndTheTurnMovesAndWraps()
    {
        // Expected order: Player1 at 20, Enemy1 at 12, Player2 at 5, Enemy2 at 3, then Players 3
        // to 5 with no initiative typed. The current creature is green and the one before it red.
        Type("BattleSetUp.OnClick false", "BattleSetUp.OnClick false",
             "Player1.Initiative 20", "Player2.Initiative 5", "Enemy1.Initiative 12", "Enemy2.Initiative 3", "SpeedList.StartCombat");
        var screen = Screen();
        Assert.Equal(Green, screen["Player1.BackGround"]);
        Assert.False(screen.ContainsKey("BattleSetUp.WorldOptions"));

        Type("SpeedList.NextCombat");
        Assert.Equal((Red, Green), (Screen()["Player1.BackGround"], Screen()["Enemy1.BackGround"]));
        Type("SpeedList.NextCombat", "SpeedList.NextCombat");
        Assert.Equal((Red, Green), (Screen()["Player2.BackGround"], Screen()["Enemy2.BackGround"]));
        // From Enemy2, four steps pass Player3, Player4 and Player5 and wrap to Player1.
        Type("SpeedList.NextCombat", "SpeedList.NextCombat", "SpeedList.NextCombat", "SpeedList.NextCombat");
        Assert.Equal((Red, Green), (Screen()["Player5.BackGround"], Screen()["Player1.BackGround"]));
    }

    [Fact]
    public void EndCombatSharesTheXPLeftAfterFleeingAndKeepsTheTotal()
    {
        Type(Form("Ogre", true, 1500));
        Type("AddNewEnemy.SaveMonster");
        Host.Build();
        // The pool keeps the Ogre's 1500, so Enemy2 should be the Goblin from world option 0,
        // whose 50 XP leaves with it.
        Type("BattleSetUp.OnClick true", "BattleSetUp.OnClick false", "SpeedList.StartCombat", "Enemy2.OnClick", "OptionsPanel.Flee");
        Assert.Single(Speed.SetEnemies);
        Assert.Equal(1500, Pool);

        Type("SpeedList.EndCombat");
        var screen = Screen();
        // The 1500 shared by five players gives 300 each, shown with level 2.
        Assert.Equal(("EXP: 300", "Level\\n2"), (screen["OptionsPanel.xp"], screen["OptionsPanel.level"]));
        Assert.False(screen.ContainsKey("Enemy1.ShownName"));
        Assert.True(screen.ContainsKey("BattleSetUp.WorldOptions"));
        // The XP survives a rebuild, so it is stored; ClearPrefs resets it.
        Host.Build();
        Assert.Equal("EXP: 300", Screen()["OptionsPanel.xp"]);
        Type("OptionsPanel.ClearPrefs");
        Host.Build();
        Assert.Equal("EXP: 0", Screen()["OptionsPanel.xp"]);
    }

    [Fact]
    public void FleeNeedsCombatAndATargetAndEndCombatBeforeCombatClears()
    {
        // Flee is tried with no target, then with a target but no combat; both should leave the
        // monster and its 50 XP.
        Type("BattleSetUp.OnClick false", "OptionsPanel.Flee", "Enemy1.OnClick", "OptionsPanel.Flee");
        Assert.Single(Speed.SetEnemies);
        Assert.Equal(50, Pool);
        Type("SpeedList.EndCombat");
        Assert.Empty(Speed.SetEnemies);
    }

    [Fact]
    public void HurtAndHealChangeTheTargetsHPUpToItsFullHP()
    {
        // The Goblin starts at 7. Hurt by 5 gives 2, healed by 3 gives 5, and a second heal stops
        // at 7 instead of 8.
        Type("BattleSetUp.OnClick false", "Enemy1.OnClick", "Hurt.ammount 5", "Hurt.OnClick");
        Assert.Equal("Hit Points: 2 (2d6)", Screen()["EnemyStatBlock.HP"]);
        Type("Heal.ammount 3", "Heal.OnClick");
        Assert.Equal("Hit Points: 5 (2d6)", Screen()["EnemyStatBlock.HP"]);
        Type("Heal.OnClick");
        Assert.Equal("Hit Points: 7 (2d6)", Screen()["EnemyStatBlock.HP"]);
        // A newly added Goblin still shows its full 7 HP.
        Type("Hurt.OnClick", "BattleSetUp.OnClick false", "Enemy2.OnClick");
        Assert.Equal("Hit Points: 7 (2d6)", Screen()["EnemyStatBlock.HP"]);
    }
}

public class ButtonTests : SceneTest
{
    [Fact]
    public void RollDiceLogsTotalsNewestFirstOrAsksForAmountAndFaces()
    {
        // Three one-faced dice plus 2 give 5, with the modifier emptied they give 3, and with the
        // faces emptied comes the error; the log lists the newest roll first.
        Type("Buttons.DiceAmount 3", "Buttons.DiceFaces 1", "Buttons.DiceMod 2", "Buttons.RollDice", "Buttons.DiceMod", "Buttons.RollDice",
             "Buttons.DiceFaces", "Buttons.RollDice");
        Assert.Equal("<color=red> Must Assign face value and amount </color>\\nRolled <color=green>3</color>\\nRolled <color=green>5</color>\\n",
            Screen()["Buttons.RollOutPut"]);

        // Hidden and shown again, the panel logs a monster's initiative roll once.
        var panel = Object.FindObjectOfType<Buttons>().gameObject;
        panel.SetActive(false);
        panel.SetActive(true);
        Type("BattleSetUp.OnClick false");
        // Three earlier entries plus the single initiative roll give four escaped newlines.
        Assert.Equal(4, Regex.Matches(Screen()["Buttons.RollOutPut"], @"\\n").Count);
    }

    [Fact]
    public void ToggleImageShowsAndHidesThePictureOfTheTarget()
    {
        Type("Buttons.ToggleImage");
        Assert.Equal("hidden", Screen()["Buttons.Picture"]);
        Type("BattleSetUp.OnClick false", "Enemy1.OnClick", "Buttons.ToggleImage");
        Assert.Equal("shown", Screen()["Buttons.Picture"]);
        Type("Buttons.ToggleImage");
        Assert.Equal("hidden", Screen()["Buttons.Picture"]);
        // After EndCombat there is again no target, so toggling keeps the picture hidden.
        Type("SpeedList.EndCombat", "Buttons.ToggleImage");
        Assert.Equal("hidden", Screen()["Buttons.Picture"]);
    }
}

public class MendTests : SceneTest
{
    [Fact]
    public void AFractionalCRAndGoldAreSaved()
    {
        Type(Form("Kobold", cr: "0.25"));
        Type("AddNewEnemy.Gold 0.5", "AddNewEnemy.SaveMonster");
        var cr = SaveManager.Load().EnemyData.Single().CR;
        Assert.Equal((0.25f, 0.5f), (cr.Challange, cr.Gold));
    }

    [Fact]
    public void SkillsAndSensesAreSeparated()
    {
        Type(Form("Naga"));
        // Indexes 1 and 16 should name Dexterity and Stealth, each on its own line.
        Type("AddNewEnemy.SavingThrows 1", "AddNewEnemy.AddSave", "AddNewEnemy.Skills 16", "AddNewEnemy.AddSkill",
             "AddNewEnemy.Blind 30", "AddNewEnemy.Dark 60", "AddNewEnemy.SaveMonster");
        Host.Build();
        Type("BattleSetUp.OnClick false", "Enemy1.OnClick");
        Assert.Equal("Saving Throws, Dexterity\\nSkills, Stealth", Screen()["EnemyStatBlock.Proficiencys"]);
        Assert.Equal("Blindsight (30ft) Darkvision (60ft)", Screen()["EnemyStatBlock.Sight"]);
    }

    [Fact]
    public void TheDiceLogKeepsSixRolls()
    {
        Type("Buttons.DiceFaces 1");
        // With one face, each roll equals the dice count, 1 to 7; only the last six should remain,
        // 7 down to 2.
        for (int i = 1; i <= 7; i++) Type("Buttons.DiceAmount " + i, "Buttons.RollDice");
        Assert.Equal(string.Concat(Enumerable.Range(2, 6).Reverse().Select(n => $"Rolled <color=green>{n}</color>\\n")), Screen()["Buttons.RollOutPut"]);
    }

    [Fact]
    public void FleeingKeepsTheTurnOnTheRightCreature()
    {
        // A monster tied with the current one, ahead of it, flees: the turn passes on to Player2.
        Type("BattleSetUp.OnClick false", "BattleSetUp.OnClick false", "Player1.Initiative 20", "Enemy1.Initiative 10", "Enemy2.Initiative 10",
             "Player2.Initiative 5", "SpeedList.StartCombat", "SpeedList.NextCombat", "SpeedList.NextCombat", "Enemy1.OnClick", "OptionsPanel.Flee",
             "SpeedList.NextCombat");
        Assert.Equal((Red, Green), (Screen()["Enemy1.BackGround"], Screen()["Player2.BackGround"]));

        // The current and last creature flees: the round wraps and combat can end.
        Type("SpeedList.EndCombat", "BattleSetUp.OnClick false", "Enemy1.Initiative 1", "SpeedList.StartCombat");
        for (int i = 0; i < 5; i++) Type("SpeedList.NextCombat");
        Type("Enemy1.OnClick", "OptionsPanel.Flee", "SpeedList.NextCombat");
        Assert.Equal(Green, Screen()["Player1.BackGround"]);
        Type("SpeedList.EndCombat");
        Assert.Equal(Red, Screen()["Player1.BackGround"]);
    }

    [Fact]
    public void EndCombatBeforeCombatEmptiesTheXPPool()
    {
        // EndCombat before StartCombat should also empty the pool, even with a monster just added.
        Type("BattleSetUp.OnClick false", "SpeedList.EndCombat");
        Assert.Equal(0, Pool);
    }
}

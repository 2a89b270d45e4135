/*
 * Builds a new creature stat block from a form and appends it to the saved enemy list. Start fills
 * every dropdown from the matching Enemys enum, so a dropdown's index can be cast straight back to
 * that enum. The Add and Remove pairs edit private lists that hold the multi-choice picks until
 * SaveMonster runs. SaveMonster calls SetAllData, which parses the text fields and copies the
 * lists. Only when SetAllData sets dataSuccess does SaveMonster store the enemy, write the save
 * and wipe the form.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AddNewEnemy : MonoBehaviour
{

    /// <summary>
    /// Scratch list reused for each dropdown; it is emptied after every batch of options is added.
    /// </summary>
    private List<string> dropDownOptions;
    [SerializeField]
    SaveData data;

    [Header("ID")]
    public TMP_InputField Name;
    public Toggle IsBoss;

    public TMP_Dropdown Size;
    public TMP_Dropdown Type;
    public TMP_Dropdown Allignment;

    [Header("Stats")]
    public TMP_InputField AC;
    public TMP_InputField Armor;
    public TMP_InputField HP;
    public TMP_InputField HitDice;
    public TMP_InputField BaseSpeed;
    public TMP_InputField BurrowSpeed;
    public TMP_InputField ClimbSpeed;
    public TMP_InputField FlySpeed;
    public TMP_InputField SwimSpeed;

    [Header("Abilities")]
    public TMP_InputField STR;
    public TMP_InputField DEX;
    public TMP_InputField CON;
    public TMP_InputField INT;
    public TMP_InputField WIS;
    public TMP_InputField CHA;

    [Header("Passive")]
    public TMP_InputField CR;
    public TMP_InputField EXP;
    public TMP_InputField Proff;
    public TMP_InputField Gold;
    public TMP_InputField Blind;
    public TMP_InputField Dark;
    public TMP_InputField Tremor;
    public TMP_InputField True;
    public TMP_Dropdown Skills;
    public TMP_Dropdown SavingThrows;
    public TMP_Dropdown Immune;
    public TMP_Dropdown ImmuneDmg;
    public TMP_Dropdown Resistant;
    public TMP_Dropdown Vulnrable;

    [Header("Abilitys")]
    public TMP_InputField AbilityName;
    public TMP_InputField Ability;
    public TMP_Dropdown AbilityType;

    /// <summary>
    /// Picks gathered by the Add and Remove buttons; they are copied into each enemy and emptied by
    /// ClearOutFeilds after a successful save.
    /// </summary>
    List<Enemys.skills> skills = new List<Enemys.skills>();
    List<Enemys.saving> savingThrows = new List<Enemys.saving>();
    List<Enemys.conditionImmunities> immune = new List<Enemys.conditionImmunities>();
    List<Enemys.damageTypes> immuneDmg = new List<Enemys.damageTypes>();
    List<Enemys.damageTypes> resistant = new List<Enemys.damageTypes>();
    List<Enemys.damageTypes> vulnrable = new List<Enemys.damageTypes>();
    List<Enemys.abilities> ability = new List<Enemys.abilities>();
    private bool dataSuccess;

    void Start()
    {
        SetDescriptionDropDown();
    }

    public void AddSkill()
    {
        // There is no duplicate check: pressing Add twice stores the same skill twice, and each
        // Remove press takes out one copy.
        skills.Add((Enemys.skills)Skills.value);
    }
    public void RemoveSkill()
    {
        // List.Remove drops only the first matching entry, so with two copies of Stealth one press
        // leaves one behind.
        if (skills.Count > 0 && skills.Contains((Enemys.skills)Skills.value))
            skills.Remove((Enemys.skills)Skills.value);
    }

    public void AddSave()
    {
        savingThrows.Add((Enemys.saving)SavingThrows.value);
    }
    public void RemoveSave()
    {
        if (savingThrows.Count > 0 && savingThrows.Contains((Enemys.saving)SavingThrows.value))
            savingThrows.Remove((Enemys.saving)SavingThrows.value);
    }

    public void AddImmune()
    {
        immune.Add((Enemys.conditionImmunities)Immune.value);
    }
    public void RemoveImmune()
    {
        if (immune.Count > 0 && immune.Contains((Enemys.conditionImmunities)Immune.value))
            immune.Remove((Enemys.conditionImmunities)Immune.value);
    }

    public void AddImmuneDmg()
    {
        immuneDmg.Add((Enemys.damageTypes)ImmuneDmg.value);
    }
    public void RemoveImmuneDmg()
    {
        if (immuneDmg.Count > 0 && immuneDmg.Contains((Enemys.damageTypes)ImmuneDmg.value))
            immuneDmg.Remove((Enemys.damageTypes)ImmuneDmg.value);
    }

    public void AddResistantDmg()
    {
        resistant.Add((Enemys.damageTypes)Resistant.value);
    }
    public void RemoveResistantDmg()
    {
        if (resistant.Count > 0 && resistant.Contains((Enemys.damageTypes)Resistant.value))
            resistant.Remove((Enemys.damageTypes)Resistant.value);
    }

    public void AddVulnrableDmg()
    {
        vulnrable.Add((Enemys.damageTypes)Vulnrable.value);
    }
    public void RemoveVulnrableDmg()
    {
        if (vulnrable.Count > 0 && vulnrable.Contains((Enemys.damageTypes)Vulnrable.value))
            vulnrable.Remove((Enemys.damageTypes)Vulnrable.value);
    }

    public void AddAbility()
    {
        // Both the name and the description must be filled; otherwise the press does nothing and
        // the typed text is kept.
        if (string.IsNullOrEmpty(AbilityName.text) || string.IsNullOrEmpty(Ability.text))
            return;

             ability.Add(new Enemys.abilities(AbilityName.text, Ability.text, (Enemys.actionType)AbilityType.value));

        // Clearing the inputs after adding lets the next ability be typed straight in.
        AbilityName.text = "";
        Ability.text = "";
    }
    public void RemoveAbility()
    {
        // Abilities are found by an exact, case-sensitive match against the name field, and only
        // the first match is removed.
        if (string.IsNullOrEmpty(AbilityName.text))
            return;
        foreach (var item in ability)
        {
            if (item.Name == AbilityName.text)
            {
                ability.Remove(item);
                // Breaking right after the removal is required: continuing the foreach over a
                // changed list would throw on the next step.
                break;
            }
        }
        // Only the description box is cleared; the name stays in its field.
        Ability.text = "";
    }

    public void SaveMonster()
    {
        // The save is loaded fresh here rather than cached, so the new enemy is appended to
        // whatever is currently stored; a null load starts from an empty SaveData.
        data = SaveManager.Load();
        if (data == null)
            data = new SaveData();
        SaveData.Enemy enemy = SetAllData();

        // When a parse fails nothing is written and the form keeps its entries, so the user can
        // correct them and press again.
        if (dataSuccess)
        {
            data.EnemyData.Add(enemy);
            SaveManager.Save(data);
            ClearOutFeilds();
            // Reset so that a later call cannot act on a stale success.
            dataSuccess = false;
        }
    }

    void SetDescriptionDropDown()
    {
        // Clearing first drops any options set in the editor, so option i lines up with enum value
        // i.
        Size.ClearOptions();
        Type.ClearOptions();
        Allignment.ClearOptions();

        Skills.ClearOptions();
        SavingThrows.ClearOptions();

        Immune.ClearOptions();
        ImmuneDmg.ClearOptions();
        Resistant.ClearOptions();
        Vulnrable.ClearOptions();

        AbilityType.ClearOptions();

        dropDownOptions = new List<string>();
        // Enum.GetNames returns names in value order, and these enums use the default values 0, 1,
        // 2 and so on, so option 2 of Size is Medium.
        foreach (var item in System.Enum.GetNames(typeof(Enemys.size)))
        {
            dropDownOptions.Add(item);
        }
        Size.AddOptions(dropDownOptions);
        dropDownOptions.Clear();
        foreach (var item in System.Enum.GetNames(typeof(Enemys.type)))
        {
            dropDownOptions.Add(item);
        }
        Type.AddOptions(dropDownOptions);
        dropDownOptions.Clear();
        foreach (var item in System.Enum.GetNames(typeof(Enemys.alignment)))
        {
            dropDownOptions.Add(item);
        }
        Allignment.AddOptions(dropDownOptions);
        dropDownOptions.Clear();

        foreach (var item in System.Enum.GetNames(typeof(Enemys.skills)))
        {
            dropDownOptions.Add(item);
        }
        Skills.AddOptions(dropDownOptions);
        dropDownOptions.Clear();
        foreach (var item in System.Enum.GetNames(typeof(Enemys.saving)))
        {
            dropDownOptions.Add(item);
        }
        SavingThrows.AddOptions(dropDownOptions);
        dropDownOptions.Clear();

        foreach (var item in System.Enum.GetNames(typeof(Enemys.conditionImmunities)))
        {
            dropDownOptions.Add(item);
        }
        Immune.AddOptions(dropDownOptions);
        dropDownOptions.Clear();

        foreach (var item in System.Enum.GetNames(typeof(Enemys.damageTypes)))
        {
            dropDownOptions.Add(item);
        }
        // The three damage dropdowns share one name list; AddOptions creates its own entries from
        // the strings, so clearing the list afterwards leaves all three filled.
        ImmuneDmg.AddOptions(dropDownOptions);
        Resistant.AddOptions(dropDownOptions);
        Vulnrable.AddOptions(dropDownOptions);
        dropDownOptions.Clear();

        foreach (var item in System.Enum.GetNames(typeof(Enemys.actionType)))
        {
            dropDownOptions.Add(item);
        }
        AbilityType.AddOptions(dropDownOptions);
        dropDownOptions.Clear();
    }

    /// <summary>
    /// Fills an Enemy from the form. AC, HP, the six ability scores, EXP and Proff must hold
    /// integers and CR and Gold numbers, or the whole block fails. Speeds and senses default to 0
    /// when blank. Any parse error is caught, the Name field shows a hint, and dataSuccess is
    /// false; the partly filled object is still returned, so callers must check that flag.
    /// </summary>
    SaveData.Enemy SetAllData()
    {
        SaveData.Enemy e = new SaveData.Enemy();
        try
        {
            // Each list is copied, so when ClearOutFeilds empties the form's lists after a save,
            // the stored enemy's lists are left intact.
            e.Abilities = new List<Enemys.abilities>(ability);
            // Parsing stops at the first bad required field; if AC reads "12a", only Abilities has
            // been set and every later field stays at its default.
            e.AC = int.Parse(AC.text);
            e.Alignment = (Enemys.alignment)Allignment.value;
            e.Armor = Armor.text;
            // This is an optional field: blank means 0, but a non-blank, non-numeric entry such as
            // "x" still throws and fails the whole block.
            e.Blindsight = string.IsNullOrEmpty(Blind.text) ? 0 : int.Parse(Blind.text);
            e.Boss = IsBoss.isOn;
            e.BurrowSpeed = string.IsNullOrEmpty(BurrowSpeed.text) ? 0 : int.Parse(BurrowSpeed.text);
            e.CHA = int.Parse(CHA.text);
            e.ClimbSpeed = string.IsNullOrEmpty(ClimbSpeed.text) ? 0 : int.Parse(ClimbSpeed.text);
            e.CON = int.Parse(CON.text);
            // CR and Gold are float in Enemys.cr, so "0.25" parses; "1/4" still fails the parse.
            e.CR = new Enemys.cr(float.Parse(CR.text), int.Parse(EXP.text), int.Parse(Proff.text), float.Parse(Gold.text));
            e.Darkvision = string.IsNullOrEmpty(Dark.text) ? 0 : int.Parse(Dark.text);
            e.DEX = int.Parse(DEX.text);
            e.FlySpeed = string.IsNullOrEmpty(FlySpeed.text) ? 0 : int.Parse(FlySpeed.text);
            e.HitDice = HitDice.text;
            e.HP = int.Parse(HP.text);
            e.ImmuneDamage = new List<Enemys.damageTypes>(immuneDmg);
            e.Immunities = new List<Enemys.conditionImmunities>(immune);
            e.INT = int.Parse(INT.text);
            e.Name = Name.text;
            e.ResistantDamage = new List<Enemys.damageTypes>(resistant);
            e.Saving = new List<Enemys.saving>(savingThrows);
            // Dropdown indices are cast directly; they are valid because SetDescriptionDropDown
            // filled the options from the same enums.
            e.Size = (Enemys.size)Size.value;
            e.Skills = new List<Enemys.skills>(skills);
            e.Speed = string.IsNullOrEmpty(BaseSpeed.text) ? 0 : int.Parse(BaseSpeed.text);
            e.STR = int.Parse(STR.text);
            e.SwimSpeed = string.IsNullOrEmpty(SwimSpeed.text) ? 0 : int.Parse(SwimSpeed.text);
            e.Tremorsense = string.IsNullOrEmpty(Tremor.text) ? 0 : int.Parse(Tremor.text);
            e.Truesight = string.IsNullOrEmpty(True.text) ? 0 : int.Parse(True.text);
            e.Type = (Enemys.type)Type.value;
            e.VulnerableDamage = new List<Enemys.damageTypes>(vulnrable);
            e.WIS = int.Parse(WIS.text);
            // Set only after every parse above has succeeded.
            dataSuccess = true;
        }
        catch 
        {
            Debug.LogError("IDK you fucked something lol");
            Name.text = "Recheck stats and try again";
            dataSuccess = false;
        }
        return e;
    }

    void ClearOutFeilds()
    {
        // Resets the text inputs and the boss toggle; dropdown selections are left as they are.
        Name.text = ""; IsBoss.isOn = false; AC.text = ""; Armor.text = "";
        HP.text = ""; HitDice.text = ""; BaseSpeed.text = ""; BurrowSpeed.text = ""; ClimbSpeed.text = "";
        FlySpeed.text = ""; SwimSpeed.text = ""; STR.text = ""; DEX.text = ""; CON.text = ""; INT.text = "";
        WIS.text = ""; CHA.text = ""; CR.text = ""; EXP.text = ""; Proff.text = ""; Gold.text = "";
        Blind.text = ""; Dark.text = ""; Tremor.text = ""; True.text = ""; AbilityName.text = ""; Ability.text = "";

        // Emptying the pick lists does not touch the saved enemy, because SetAllData gave it
        // copies.
        skills.Clear(); savingThrows.Clear();immune.Clear();immuneDmg.Clear();resistant.Clear();vulnrable.Clear(); ability.Clear();
    }
}

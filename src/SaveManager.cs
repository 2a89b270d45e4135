using System.Collections.Generic;
using UnityEngine;
using System.IO;

[System.Serializable]
public static class SaveManager
{
    /// <summary>
    /// File name inside the versioned folder; Save, Load and DeleteSave must all resolve the same
    /// path or saves become unreachable.
    /// </summary>
    static string GameName = "SaveData";
    public static void Save(SaveData data)
    {
        // The folder includes Application.version, so a build with a different version string
        // neither sees nor overwrites saves written by another version.
        string path = Path.Combine(Application.persistentDataPath, "SaveData" + Application.version);
        // CreateDirectory does nothing if the folder exists, so saving repeatedly is fine.
        Directory.CreateDirectory(path);
        // FileMode.Create truncates any existing file, so each save replaces the whole previous
        // JSON rather than appending.
        using (FileStream fs = new FileStream(Path.Combine(path, GameName), FileMode.Create))
        using (StreamWriter writer = new StreamWriter(fs))
        {
            writer.Write(JsonUtility.ToJson(data));
        }
    }

    public static SaveData Load()
    {
        string path = Path.Combine(Application.persistentDataPath, "SaveData" + Application.version);
        path = Path.Combine(path, GameName);
        // A missing file yields null rather than an exception; callers must check for null before
        // reading EnemyData.
        if (!File.Exists(path))
        {
            return null;
        }
        string save;
        using (FileStream fs = new FileStream(path, FileMode.Open))
        using (StreamReader reader = new StreamReader(fs))
        {
            save = reader.ReadToEnd();
        }
        return JsonUtility.FromJson<SaveData>(save);
    }

    public static bool DeleteSave()
    {
        string path = Path.Combine(Application.persistentDataPath, "SaveData" + Application.version);
        path = Path.Combine(path, GameName);
        if (!File.Exists(path))
        {
            return false;
        }
        File.Delete(path);
        return true;
    }

    /// <summary>
    /// Builds a fresh runtime ScriptableObject from a saved entry; list fields are copied into new
    /// lists so editing the asset does not change the SaveData entry. Icon is not carried across.
    /// </summary>
    public static Enemys ConvertToSO(SaveData.Enemy i)
    {
        Enemys enemy = ScriptableObject.CreateInstance<Enemys>();
        // The List constructor throws on a null source, so every list field of the entry must be
        // non-null before conversion.
        enemy.Abilities = new List<Enemys.abilities>(i.Abilities);
        enemy.AC = i.AC;
        enemy.Alignment = i.Alignment;
        enemy.Armor = i.Armor;
        enemy.Blindsight = i.Blindsight;
        enemy.Boss = i.Boss;
        enemy.BurrowSpeed = i.BurrowSpeed;
        enemy.CHA = i.CHA;
        enemy.ClimbSpeed = i.ClimbSpeed;
        enemy.CON = i.CON;
        enemy.CR = i.CR;
        enemy.Darkvision = i.Darkvision;
        enemy.DEX = i.DEX;
        enemy.FlySpeed = i.FlySpeed;
        enemy.HitDice = i.HitDice;
        enemy.HP = i.HP;
        enemy.ImmuneDamage = new List<Enemys.damageTypes>(i.ImmuneDamage);
        enemy.Immunities = new List<Enemys.conditionImmunities>(i.Immunities);
        enemy.INT = i.INT;
        enemy.Name = i.Name;
        enemy.ResistantDamage = new List<Enemys.damageTypes>(i.ResistantDamage);
        enemy.Saving = new List<Enemys.saving>(i.Saving);
        enemy.Size = i.Size;
        enemy.Skills = new List<Enemys.skills>(i.Skills);
        enemy.Speed = i.Speed;
        enemy.STR = i.STR;
        enemy.SwimSpeed = i.SwimSpeed;
        enemy.Tremorsense = i.Tremorsense;
        enemy.Truesight = i.Truesight;
        enemy.Type = i.Type;
        enemy.VulnerableDamage = new List<Enemys.damageTypes>(i.VulnerableDamage);
        enemy.WIS = i.WIS;
        return enemy;
    }
}

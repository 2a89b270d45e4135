/*
 * Saves a SaveData as one JSON file under Application.persistentDataPath, reads it back, deletes
 * it, and turns a saved Enemy entry into a fresh Enemys instance. Save, Load and DeleteSave all
 * build the same path: a folder named "SaveData" plus Application.version, holding a file named by
 * FileName. Data saved under one app version is therefore not found once the version changes.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

[System.Serializable]
public static class SaveManager
{
    static string FileName = "SaveData";
    public static void Save(SaveData data)
    {
        string path = Path.Combine(Application.persistentDataPath, "SaveData" + Application.version);
        Directory.CreateDirectory(path);
        // FileMode.Create truncates an existing file, so each Save replaces the whole previous
        // save rather than appending to it.
        using (FileStream fs = new FileStream(Path.Combine(path, FileName), FileMode.Create))
        using (StreamWriter writer = new StreamWriter(fs))
        {
            writer.Write(JsonUtility.ToJson(data));
        }
    }

    public static SaveData Load()
    {
        string path = Path.Combine(Application.persistentDataPath, "SaveData" + Application.version);
        path = Path.Combine(path, FileName);
        // A missing file yields null rather than an empty SaveData, so callers must check the
        // result before using it.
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
        path = Path.Combine(path, FileName);
        // Returns false when there is nothing to delete, and true only after the file has been
        // removed.
        if (!File.Exists(path))
        {
            return false;
        }
        File.Delete(path);
        return true;
    }

    public static Enemys ConvertToSO(SaveData.Enemy entry)
    {
        Enemys enemy = ScriptableObject.CreateInstance<Enemys>();
        // Each list is copied into a new List, so the returned object shares no list instances
        // with the entry. Every list in the entry must be non-null, because the List copy
        // constructor throws on null.
        enemy.Abilities = new List<Enemys.abilities>(entry.Abilities);
        enemy.AC = entry.AC;
        enemy.Alignment = entry.Alignment;
        enemy.Armor = entry.Armor;
        enemy.Blindsight = entry.Blindsight;
        enemy.Boss = entry.Boss;
        enemy.BurrowSpeed = entry.BurrowSpeed;
        enemy.CHA = entry.CHA;
        enemy.ClimbSpeed = entry.ClimbSpeed;
        enemy.CON = entry.CON;
        enemy.CR = entry.CR;
        enemy.Darkvision = entry.Darkvision;
        enemy.DEX = entry.DEX;
        enemy.FlySpeed = entry.FlySpeed;
        enemy.HitDice = entry.HitDice;
        enemy.HP = entry.HP;
        enemy.ImmuneDamage = new List<Enemys.damageTypes>(entry.ImmuneDamage);
        enemy.Immunities = new List<Enemys.conditionImmunities>(entry.Immunities);
        enemy.INT = entry.INT;
        enemy.Name = entry.Name;
        enemy.ResistantDamage = new List<Enemys.damageTypes>(entry.ResistantDamage);
        enemy.Saving = new List<Enemys.saving>(entry.Saving);
        enemy.Size = entry.Size;
        enemy.Skills = new List<Enemys.skills>(entry.Skills);
        enemy.Speed = entry.Speed;
        enemy.STR = entry.STR;
        enemy.SwimSpeed = entry.SwimSpeed;
        enemy.Tremorsense = entry.Tremorsense;
        enemy.Truesight = entry.Truesight;
        enemy.Type = entry.Type;
        enemy.VulnerableDamage = new List<Enemys.damageTypes>(entry.VulnerableDamage);
        enemy.WIS = entry.WIS;
        return enemy;
    }
}

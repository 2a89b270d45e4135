/*
 * Holds the enemy entries that SaveManager writes to and reads from JSON. Each Enemy struct
 * carries the fields that SaveManager.ConvertToSO copies onto a new Enemys object. The
 * Serializable attributes let JsonUtility include both the class and the nested struct.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SaveData
{
    /// <summary>
    /// Initialized here so a new SaveData starts with an empty list rather than null.
    /// </summary>
    public List<Enemy> EnemyData = new List<Enemy>();

    [System.Serializable]
    public struct Enemy
    {
        [Header("ID")]
        public string Name;
        public bool Boss;
        public Sprite Icon;
        public Enemys.size Size;
        public Enemys.type Type;
        public Enemys.alignment Alignment;

        /// <summary>
        /// Header attributes only group the fields in the Unity Inspector and have no effect on the
        /// JSON.
        /// </summary>
        [Header("Stats")]
        public int AC;
        public string Armor;
        public int HP;
        public string HitDice;
        public int Speed;
        public int BurrowSpeed;
        public int ClimbSpeed;
        public int FlySpeed;
        public int SwimSpeed;

        [Header("Ability Scores")]
        public int STR;
        public int DEX;
        public int CON;
        public int INT;
        public int WIS;
        public int CHA;

        [Header("Passive")]
        public List<Enemys.saving> Saving;
        public List<Enemys.skills> Skills;
        public List<Enemys.conditionImmunities> Immunities;
        public List<Enemys.damageTypes> VulnerableDamage;
        public List<Enemys.damageTypes> ResistantDamage;
        public List<Enemys.damageTypes> ImmuneDamage;
        public int Blindsight;
        public int Darkvision;
        public int Tremorsense;
        public int Truesight;

        public Enemys.cr CR;

        [Header("Abilitys")]
        public List<Enemys.abilities> Abilities;
    }
}

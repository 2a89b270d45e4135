/*
 * Holds one creature's stat block as an asset that can be created from the Create menu, together
 * with the enums and structs used to describe it. AddNewEnemy builds its dropdowns from these
 * enums and casts dropdown indices back to them. BattleSetUp loads assets of this type from
 * Resources and reads Boss, Name and CR.XP.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Enemy", menuName = "ScriptableObjects/Enemy")]
public class Enemys : ScriptableObject
{
    [Header("ID")]
    public string Name;
    public bool Boss;
    public Sprite Icon;
    /// <summary>
    /// Unity stores enum fields as their integer values, so reordering or inserting members of
    /// these enums changes what existing assets and dropdown indices mean.
    /// </summary>
    public size Size;
    public type Type;
    public alignment Alignment;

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
    public List<saving> Saving;
    public List<skills> Skills;
    public List<conditionImmunities> Immunities;
    public List<damageTypes> VulnerableDamage;
    public List<damageTypes> ResistantDamage;
    public List<damageTypes> ImmuneDamage;
    public int Blindsight;
    public int Darkvision;
    public int Tremorsense;
    public int Truesight;
    /// <summary>
    /// CR.XP is added to the encounter when this creature is placed and subtracted again if it
    /// flees.
    /// </summary>
    public cr CR;

    [Header("Abilitys")]
    public List<abilities> Abilities;

    [System.Serializable]
    public struct cr
    {
        public float Challange;
        public int XP;
        public int Profiency;
        public float Gold;


        public cr(float c, int x, int p, float g)
        {
            Challange = c;
            XP = x;
            Profiency = p;
            Gold = g;
        }
    }

    [System.Serializable]
    public struct abilities
    {
        public string Name;
        public string Description;
        public actionType ActionType;

        public abilities(string name,string des, actionType at)
        {
            Name = name;
            Description = des;
            ActionType = at;
        }
    }

    [System.Serializable] public enum size { Tiny, Small, Medium, Large, Huge, Gargantuan }
    [System.Serializable] public enum type { Aberration, Beast, Celestial, Construct, Dragon, Elemental, Fey, Fiend, Giant, Humanoid, Monstrosity, Ooze, Plant, Undead, Other }
    [System.Serializable] public enum alignment { LG, NG, CG, LN, N, CN, LE, NE, CE }

    #region passive enums
    [System.Serializable] public enum saving { Strenght, Dexterity, Constitution, Intelligence, Wisdom, Charisma }

    [System.Serializable] public enum skills
    {
        Acrobatics, AnimalHandling, Arcana, Athletics, Deception, History, Insight, Intimidation, Investigation, Medicine, Nature, Perception, Performance, Persuasion, Religion, SleightOfHand, Stealth, Survival
    }

    /// <summary>
    /// The same enum backs the immune, resistant and vulnerable damage lists.
    /// </summary>
    [System.Serializable] public enum damageTypes
    {
        Acid, Bludgeoning, Cold, Fire, Force, Lightning, Necrotic, Piercing, Poison, Psychic, Radiant, Slashing, Thunder,
        NonMagical, NonSilvered, NonAdamantine
    }

    [System.Serializable] public enum conditionImmunities
    {
        Blinded, Charmed, Deafened, Exhaustion, Frightened, Grappled, Incapacitated, Invisible, Paralyzed, Pertified, Poisoned, Prone, Restrained, Stunned, Unconscious
    }

    #endregion

    /// <summary>
    /// Member order matches the ability type dropdown built in AddNewEnemy.
    /// </summary>
    [System.Serializable]
    public enum actionType { Ability, Action, Bonus, Reaction, Items }
}

/*
 * Fills one stat-block panel from an Enemys object, rewriting every text field on each SetUp call.
 * Optional sections are hidden when the enemy has nothing for them and shown again otherwise,
 * because the same panel is reused for whichever enemy was clicked last. List sections start with
 * a label and add ", item" for each entry. The Abilites text uses TextMeshPro rich-text tags for
 * bold and italic.
 */
using UnityEngine;
using TMPro;

public class ShowStats : MonoBehaviour
{
    public TMP_Text Name;
    public TMP_Text Description;

    public TMP_Text AC;
    public TMP_Text HP;
    public TMP_Text Speed;

    public TMP_Text STR;
    public TMP_Text DEX;
    public TMP_Text CON;
    public TMP_Text INT;
    public TMP_Text WIS;
    public TMP_Text CHA;

    public TMP_Text Sences;

    public TMP_Text CR;

    public TMP_Text Proficiencys;

    public TMP_Text Immunities;

    public TMP_Text Vulnerable;

    public TMP_Text Resistant;

    public TMP_Text Sight;

    public TMP_Text Abilites;

    public void SetUp(Enemys ce)
    {
        Name.text = ce.Name;
        // The three enums print as their member names: size, a space, type, a comma and alignment.
        Description.text = string.Format("{0} {1}, {2}", ce.Size, ce.Type, ce.Alignment);

        AC.text = string.Format("Armor Class: {0} ({1})", ce.AC, ce.Armor);
        HP.text = string.Format("Hit Points: {0}", ce.HP);
        // An empty or null HitDice adds nothing, so no trailing space is left after the HP number.
        if (!string.IsNullOrEmpty(ce.HitDice))
            HP.text += " " + ce.HitDice;
        Speed.text = string.Format("Speed: {0}ft", ce.Speed);
        // Only movement modes above zero are listed; a walk speed of 30 with fly 60 gives "Speed:
        // 30ft Fly Speed: 60ft".
        if (ce.BurrowSpeed > 0)
            Speed.text += string.Format(" Burrow Speed: {0}ft", ce.BurrowSpeed);
        if (ce.ClimbSpeed > 0)
            Speed.text += string.Format(" Climb Speed: {0}ft", ce.ClimbSpeed);
        if (ce.FlySpeed > 0)
            Speed.text += string.Format(" Fly Speed: {0}ft", ce.FlySpeed);
        if (ce.SwimSpeed > 0)
            Speed.text += string.Format(" Swim Speed: {0}ft", ce.SwimSpeed);

        // Each ability box shows its label, the raw score and the value from MathHelp.GetMod in
        // parentheses, on three lines.
        STR.text = string.Format("STR\n{0}\n({1})", ce.STR, MathHelp.GetMod(ce.STR));
        DEX.text = string.Format("DEX\n{0}\n({1})", ce.DEX, MathHelp.GetMod(ce.DEX));
        CON.text = string.Format("CON\n{0}\n({1})", ce.CON, MathHelp.GetMod(ce.CON));
        INT.text = string.Format("INT\n{0}\n({1})", ce.INT, MathHelp.GetMod(ce.INT));
        WIS.text = string.Format("WIS\n{0}\n({1})", ce.WIS, MathHelp.GetMod(ce.WIS));
        CHA.text = string.Format("CHA\n{0}\n({1})", ce.CHA, MathHelp.GetMod(ce.CHA));

        // Passive Perception is computed as 10 plus MathHelp.GetMod of WIS. The proficiency bonus
        // is read from the CR value, not computed here.
        Sences.text = string.Format("passive Perception {0}, Proficiency Bonus: +{1}", 10 + MathHelp.GetMod(ce.WIS), ce.CR.Profiency);

        CR.text = string.Format("Challenge {0} ({1}) {2} GP", ce.CR.Challange, ce.CR.XP, ce.CR.Gold);

        // The proficiency line is hidden only when both saves and skills are empty. With saves A
        // and B and no skills, the text becomes "Saving Throws, A, B".
        if (ce.Saving.Count == 0 && ce.Skills.Count == 0)
        {
            Proficiencys.gameObject.SetActive(false);
        }
        else
        {
            // SetActive(true) is needed because an earlier enemy may have hidden this line.
            Proficiencys.gameObject.SetActive(true);
            if (ce.Saving.Count > 0 && ce.Skills.Count > 0)
            {
                Proficiencys.text = "Saving Throws";
                foreach (Enemys.saving eSaving in ce.Saving)
                {
                    Proficiencys.text += string.Format(", {0}", eSaving);
                }
                // Skills start on a line of their own after the last saving throw.
                Proficiencys.text += "\nSkills";
                foreach (Enemys.skills eSkills in ce.Skills)
                {
                    Proficiencys.text += string.Format(", {0}", eSkills);
                }
            }
            else if (ce.Saving.Count > 0)
            {
                Proficiencys.text = "Saving Throws";
                foreach (Enemys.saving eSaving in ce.Saving)
                {
                    Proficiencys.text += string.Format(", {0}", eSaving);
                }
            }
            else
            {
                Proficiencys.text = "Skills";
                foreach (Enemys.skills eSkills in ce.Skills)
                {
                    Proficiencys.text += string.Format(", {0}", eSkills);
                }
            }
        }
        if (ce.Immunities.Count == 0 && ce.ImmuneDamage.Count == 0)
        {
            Immunities.gameObject.SetActive(false);
        }
        else
        {
            Immunities.gameObject.SetActive(true);
            // Condition immunities and damage immunities share one line, with conditions listed
            // first.
            Immunities.text = "Immnunities";
            foreach (Enemys.conditionImmunities eImmunities in ce.Immunities)
            {
                Immunities.text += string.Format(", {0}", eImmunities);
            }
            foreach (Enemys.damageTypes eImuDam in ce.ImmuneDamage)
            {
                Immunities.text += string.Format(", {0}", eImuDam);
            }
        }
        if (ce.VulnerableDamage.Count == 0)
        {
            Vulnerable.gameObject.SetActive(false);
        }
        else
        {
            Vulnerable.gameObject.SetActive(true);
            Vulnerable.text = "Vunerable";
            foreach (Enemys.damageTypes eVulDam in ce.VulnerableDamage)
            {
                Vulnerable.text += string.Format(", {0}", eVulDam);
            }
        }
        if (ce.ResistantDamage.Count == 0)
        {
            Resistant.gameObject.SetActive(false);
        }
        else
        {
            Resistant.gameObject.SetActive(true);
            Resistant.text = "Resistant";
            foreach (Enemys.damageTypes eResDam in ce.ResistantDamage)
            {
                Resistant.text += string.Format(", {0}", eResDam);
            }
        }
        // Senses are separated by a space when several are above zero.
        if (ce.Blindsight == 0 && ce.Darkvision == 0 && ce.Tremorsense == 0 && ce.Truesight == 0)
        {
            Sight.gameObject.SetActive(false);
        }
        else
        {
            Sight.gameObject.SetActive(true);
            // The text is reset before the senses are appended, so nothing from a previous enemy
            // remains.
            Sight.text = "";
            if (ce.Blindsight > 0)
            {
                Sight.text += string.Format(" Blindsight ({0}ft)", ce.Blindsight);
            }
            if (ce.Darkvision > 0)
            {
                Sight.text += string.Format(" Darkvision ({0}ft)", ce.Darkvision);
            }
            if (ce.Tremorsense > 0)
            {
                Sight.text += string.Format(" Tremorsense ({0}ft)", ce.Tremorsense);
            }
            if (ce.Truesight > 0)
            {
                Sight.text += string.Format(" Truesight ({0}ft)", ce.Truesight);
            }
            // Every sense is added with a leading space, so trimming the start drops only the
            // first one. Darkvision 60 and Truesight 120 end up as "Darkvision (60ft) Truesight
            // (120ft)".
            Sight.text = Sight.text.TrimStart();
        }

        // Unlike the other sections, the abilities header is always shown, even when the list is
        // empty. Each ability adds one line with its name in bold and its action type in italics.
        Abilites.text = "<b>Abilites</b>\n";
        foreach (Enemys.abilities ab in ce.Abilities)
        {
            Abilites.text += string.Format("<b>{0}</b>: (<i>{1}</i>) {2}\n", ab.Name, ab.ActionType, ab.Description);
        }
    }
}

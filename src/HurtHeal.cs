/*
 * Applies the number typed in a field to the HP of the SpeedList target, either healing up to its
 * MaxHP or dealing damage, then rewrites the shown hit points line.
 */
using TMPro;
using UnityEngine;

public class HurtHeal : MonoBehaviour
{
    [SerializeField]
    TMP_InputField ammount;
    [SerializeField]
    bool heal = true;

    public void OnClick()
    {
        // Healing caps at MaxHP: with HP 20, MaxHP 25 and an amount of 10 the result is 25, not
        // 30. A blank or non-numeric amount throws before HP changes.
        if (heal)
            FindObjectOfType<SpeedList>().GetTarget.GetComponent<SetEnemy>().CurrentEnemy.HP = FindObjectOfType<SpeedList>().GetTarget.GetComponent<SetEnemy>().CurrentEnemy.HP + int.Parse(ammount.text) <= FindObjectOfType<SpeedList>().GetTarget.GetComponent<SetEnemy>().MaxHP ? FindObjectOfType<SpeedList>().GetTarget.GetComponent<SetEnemy>().CurrentEnemy.HP + int.Parse(ammount.text) : FindObjectOfType<SpeedList>().GetTarget.GetComponent<SetEnemy>().MaxHP; 
        else
            FindObjectOfType<SpeedList>().GetTarget.GetComponent<SetEnemy>().CurrentEnemy.HP -= int.Parse(ammount.text);

        // Damage has no floor, so 5 HP hit for 8 shows -3; when hit dice text is present it is
        // appended after the number.
        FindObjectOfType<ShowStats>().HP.text = string.Format("Hit Points: {0}", FindObjectOfType<SpeedList>().GetTarget.GetComponent<SetEnemy>().CurrentEnemy.HP);

        if (!string.IsNullOrEmpty(FindObjectOfType<SpeedList>().GetTarget.GetComponent<SetEnemy>().CurrentEnemy.HitDice))
            FindObjectOfType<ShowStats>().HP.text += " " + FindObjectOfType<SpeedList>().GetTarget.GetComponent<SetEnemy>().CurrentEnemy.HitDice; 
    }
}

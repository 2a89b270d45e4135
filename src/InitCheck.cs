/*
 * Represents one row of the initiative list: a name, an editable initiative value, and a
 * background that is green on its turn and red otherwise.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InitCheck : MonoBehaviour
{
    [SerializeField]
    string Name;
    [SerializeField]
    Image BackGround;

    [SerializeField]
    TMP_InputField Initiative, ShownName;

    private void Start()
    {
        ShownName.text = Name;
    }

    public void ChangeName(string newName)
    {
        Name = newName;
        ShownName.text = Name;
    }

    public void ChangeInit(int newValue)
    {
        Initiative.text = newValue.ToString();
    }


    public int GetInitiative
    {
        get 
        {
            // A blank or non-numeric entry reads as 0 instead of throwing.
            int initiative = 0;
            int.TryParse(Initiative.text,out initiative);
            return initiative;
        }
    }

    public void ToggleTurn(bool value)
    {
        BackGround.color = value ? Color.green : Color.red;
    }
}

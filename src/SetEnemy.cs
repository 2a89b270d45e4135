/*
 * Binds a scene object to a copy of an enemy asset and, when clicked, shows that copy in the
 * shared stat block and makes this object the combat target.
 */
using UnityEngine;

public class SetEnemy : MonoBehaviour
{
    public int MaxHP;
    ShowStats statBlock;
    public Enemys CurrentEnemy { get; private set; }
    public void SetUp(Enemys enemy)
    {
        // Instantiate clones the asset, so later changes to CurrentEnemy leave the passed Enemys
        // untouched.
        CurrentEnemy = Instantiate(enemy);

        MaxHP = enemy.HP;

        statBlock = GameObject.Find("EnemyStatBlock").GetComponent<ShowStats>();
        GetComponent<InitCheck>().ChangeName(enemy.Name);
        GetComponent<InitCheck>().ChangeInit(MathHelp.SavingThrow(enemy.DEX));
    }

    public void OnClick()
    {
        // statBlock is only assigned in SetUp, so SetUp must run before this handler.
        statBlock.SetUp(CurrentEnemy);
        FindObjectOfType<SpeedList>().SetTarget(gameObject);
        FindObjectOfType<Buttons>().ChangeImage();
    }
}

using UnityEngine;

//Script used on an attack object to tweak the interface
public class ConcreteAttack2 : MonoBehaviour, ConcreteAttackInt
{
    //Disables the defence and the attack object.
    public void OnAttackEndAction()
    {
        // The parent may not hold a Player, so Defence is cleared only when one exists.
        if (gameObject.transform.parent.gameObject.GetComponent<Player>() != null)
        {
            gameObject.transform.parent.gameObject.GetComponent<Player>().Defence = false;
        }
        gameObject.SetActive(false);
    }
}

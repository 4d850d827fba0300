using UnityEngine;

//Script used on an attack object to tweak the interface
public class ConcreteAttack1 : MonoBehaviour, ConcreteAttackInt
{
    //Sets the attack animation to false and disables the collider in the attacking direction.
    public void OnAttackEndAction()
    {
        // Called at the end of the attack animation; the disabled collider stops further hits
        // until the next attack enables it again.
        GetComponent<Animator>().SetBool("Attacking", false);
        GetComponent<Collider2D>().enabled = false;
    }
}

using UnityEngine;

public interface MovementInt
{
    Vector2 Move(GameObject obj);

    float ForceAmount {get; set;}

}

public class PlayerMovement : MonoBehaviour, MovementInt {

    //Unity baga marimea obiectului ca si valoarea din variabila publica
    public float forceAmount = 4000f;
    private float _forceAmount = 4000f; //cache
 
    Vector2 upForce,downForce, leftForce,rightForce;

    //Copiem valoarea din variabila publica in variabila privata
    void Start()
    {
        // This overwrites any ForceAmount that was set before Start ran.
        _forceAmount = forceAmount;
    }

    public float ForceAmount
    {
        get { return _forceAmount; } //returneaza valoarea in orice clasa
        set { _forceAmount = value; } //seteaza valoarea de oriunde
    }

    public Vector2 Move(GameObject obj)
    {

        // Without a Rigidbody2D no force is applied and only the position is returned.
        if (obj.GetComponent<Rigidbody2D>() != null)
        {
            //Comanda de miscare pentru cele 4 directii
            //Forta aplicata de rigidbody componente
            if (Input.GetKey(KeyCode.W))
            {
                //calculul fortei
                upForce = Vector2.up;
                upForce.y *= _forceAmount;

                //apled force method in order to move player
                obj.rigidbody2D.AddForce(upForce);
            }
            if (Input.GetKey(KeyCode.S))
            {
                //calculul fortei
                downForce = -Vector2.up;
                downForce.y *= _forceAmount;

                //apled force method in order to move player
                obj.rigidbody2D.AddForce(downForce);

            }
            if (Input.GetKey(KeyCode.A))
            {
                //calculul fortei
                leftForce = -Vector2.right;
                leftForce.x *= _forceAmount;

                //apled force method in order to move player
                obj.rigidbody2D.AddForce(leftForce);
            }
            if (Input.GetKey(KeyCode.D))
            {
                //calculul fortei
                rightForce = Vector2.right;
                rightForce.x *= _forceAmount;

                //apled force method in order to move player
                obj.rigidbody2D.AddForce(rightForce);
            }
        }

    // The Vector3 position becomes a Vector2 and drops z.
    return obj.transform.position;
    }
}

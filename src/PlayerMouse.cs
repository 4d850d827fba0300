using UnityEngine;

public interface MouseInt
{
    Quaternion GetMouseDirection(GameObject obj);
}
public class PlayerMouse : MonoBehaviour, MouseInt {

    Vector3 mousePosition, mouseInWorld;
    public float rotationSpeed;

    Vector3 relativePosition;
    Quaternion endRotation;

    //Rotates the object towards the mouse and returns its rotation
    public Quaternion GetMouseDirection(GameObject obj)
    {
        mousePosition = Input.mousePosition;
        mousePosition = Camera.main.ScreenToWorldPoint(mousePosition); //convert screenspace to worldspace
        relativePosition = mousePosition - obj.transform.position;

        //calcularea rotatiei in grade
        endRotation = Quaternion.Euler(0, 0, Mathf.Atan2(relativePosition.y, relativePosition.x) * Mathf.Rad2Deg);

        //Rotatia obiectului trebuie sa fie interpolarea intre rotatia curenta si cea finala in runtime
        obj.transform.rotation = Quaternion.Slerp(obj.transform.rotation, endRotation, rotationSpeed * Time.deltaTime);

        // Returns the rotation after this frame's step, not the target rotation.
        return obj.transform.rotation;



	}
}

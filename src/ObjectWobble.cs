using UnityEngine;

//Used for cute object rotation
public class ObjectWobble : MonoBehaviour
{
    //How fast is the perpendicular oscillation
    public float speed;
    //How wide is the rotation around the initial angle
    public float amount;

    private Vector3 initialRot;

    //Stores the initial rotation
    void Start()
    {
        initialRot = transform.eulerAngles;
    }

	//Rotates the object 
	void Update()
    {
        // Oscillates around the starting angle on z only, within plus or minus amount degrees.
        transform.eulerAngles = initialRot + new Vector3(0, 0, Mathf.Sin(Time.time * speed) * amount);
    }

}

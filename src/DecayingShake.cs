using UnityEngine;

//Script used on the camera to shake it with a shake that dies away
public class DecayingShake : MonoBehaviour
{
    //The amount of shake at the start
    public float shakeAmount;
    //How much of the amount is spent every second
    public float decaySpeed;
    //Amount left in this shake
    private float currentAmount;
    //Position to put back when the shake ends
    private Vector3 initialPosition;

    //Each time it is enabled a new shake starts at its full amount from the current position
    void OnEnable()
    {
        currentAmount = shakeAmount;
        initialPosition = transform.position;
    }

    //Moves the object by a shrinking random offset; when the amount is spent puts it back and disables itself
    void Update()
    {
        currentAmount -= decaySpeed * Time.deltaTime;
        if (currentAmount <= 0)
        {
            transform.position = initialPosition;
            enabled = false;
            return;
        }
        transform.position = initialPosition + new Vector3(Random.Range(-currentAmount, currentAmount), Random.Range(-currentAmount, currentAmount), 0);
    }
}

using UnityEngine;

//Script used on an object to shake it
public class ConstantShake : MonoBehaviour
{
    //The amount of shake
    public float shakeAmount;
    //Frequency with which it will shake
    public float shakeFrequency;
    //Timer for the frequency
    private float timer;
    //Initial position to reset the shake
    private Vector3 initialPosition;

    //Stores the starting position
    void Start()
    {
        // Adds to a zero vector, so this equals assigning the start position; every shake offset
        // is measured from here.
        initialPosition += transform.position;
    }

    //Update the timer and and at the frequency time reset it and change the position of the object to its initial position with a random offset based on the shakeAmount
    void Update()
    {
        timer += Time.deltaTime;

        if(timer > shakeFrequency)
        {
            // Resetting to zero rather than subtracting drops the overshoot, so each interval is
            // at least shakeFrequency long.
            timer = 0;
            // The offset is taken from the initial position, not the current one, so the object
            // never drifts; z is left unchanged.
            transform.position = initialPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
        }

    }
}

/*
 * Every transitionDuration seconds, picks a random colour from the gradient and eases the attached
 * UI Graphic toward it each frame.
 */
using UnityEngine;

public class SetRandomGraphicColor : MonoBehaviour {

    public Gradient colors;

    Color targetColor;
    float lastSetTime;
    public float transitionDuration;
    UnityEngine.UI.Graphic graphic;

    void Start()
    {
        graphic = GetComponent<UnityEngine.UI.Graphic>();
    }
	
	// Update is called once per frame
	void Update () 
    {
        if(Time.time > lastSetTime + transitionDuration)
        {
            lastSetTime = Time.time; //saves current's time
            targetColor = colors.Evaluate(Random.value);
        }

        // The blend factor grows from 0 to 1 over the interval: with a duration of 2, one second
        // in gives 0.5.
        graphic.color = Color.Lerp(
            graphic.color, 
            targetColor,
            (Time.time - lastSetTime) / transitionDuration);

	}
}

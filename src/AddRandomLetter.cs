/*
 * Keeps a UI Text showing its starting string plus one random lowercase letter, and picks a new
 * letter every transitionDuration seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddRandomLetter : MonoBehaviour
{
    float lastSetTime;
    public float transitionDuration;
    Text text;
    string originalText = string.Empty;
    
    void Start()
    {
        text = GetComponent<Text>();
        originalText = text.text;
    }
    void Update()
    {
        if(Time.time > lastSetTime + transitionDuration)
        {
            // 97 is 'a' and Range excludes 26, so the letter runs from 'a' to 'z'.
            text.text = originalText + (char)(97 + UnityEngine.Random.Range(0, 26));
            lastSetTime = Time.time;
        }
    }
}

using UnityEngine;

/// <summary>
/// Plays the "Animate" trigger each time the object is enabled, not only the first time.
/// </summary>
public class PlayerMissionAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    void OnEnable()
    {
        // Needs an Animator on this object with a trigger named "Animate".
        GetComponent<Animator>().SetTrigger("Animate");
    }
}

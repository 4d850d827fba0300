using UnityEngine;
using UnityEngine.UI;

//Loads the saved color from PlayerPrefs into the UI sliders
public class SyncColorSliders : MonoBehaviour {

    public Slider r, g, b;

	// Use this for initialization
	void Start () 
    {
        // Fills the sliders only when saved values exist. Otherwise they keep their scene values.
        if (PlayerPrefs.HasKey("name_color_r") && PlayerPrefs.HasKey("name_color_r") && PlayerPrefs.HasKey("name_color_r"))
        {
            r.value = PlayerPrefs.GetFloat("name_color_r");
            g.value = PlayerPrefs.GetFloat("name_color_g");
            b.value = PlayerPrefs.GetFloat("name_color_b");
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

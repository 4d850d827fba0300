using UnityEngine;

//Used when switching scenes
public class LoadLevel : MonoBehaviour
{
    //Loads the given level
    public void Load(int level)
    {
        // Takes the build index of the scene to load.
        Application.LoadLevel(level);
    }
}

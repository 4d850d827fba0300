// Stand-in for the Unity engine's UI: the values that the scripts read and set. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic { }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

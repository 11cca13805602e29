// Stand-in for Unity's immediate GUI and GUI-layer objects (GUI, GUIStyle, GUITexture, GUIText,
// TextMesh, Font): they hold their settings; OnGUI runs but nothing is drawn.
namespace UnityEngine
{
    public class Font : Object
    {
    }

    public class GUIStyle
    {
        public Font font;
        public int fontSize;
        public bool wordWrap;
    }

    public class GUI
    {
        public static void Label(Rect position, string text)
        {
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public Vector2 pixelOffset;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}

// Stand-in for the Unity engine's immediate-mode GUI: each text that GUI draws (label, text area, window title,
// button) is printed once, when it appears; a button returns true in the frame after the console's
// `click <label>`. Also GUIStyle, GUIContent, Color, Rect and TextEditor (Copy prints the copied text).
namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static void Label(Rect position, string text, GUIStyle style)
        {
            PlayerLoop.Show(text);
        }

        public static string TextArea(Rect position, string text, GUIStyle style)
        {
            PlayerLoop.Show(text);
            return text;
        }

        public static bool Button(Rect position, string text)
        {
            PlayerLoop.Show(text);
            return text == PlayerLoop.click;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            PlayerLoop.Show(text);
            func(id);
            return clientRect;
        }
    }

    public enum FontStyle { Normal, Bold }

    public class GUIStyleState
    {
        public object background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public FontStyle fontStyle;
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text)
        {
            this.text = text;
        }
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class TextEditor
    {
        public GUIContent content;
        string selection;

        public void SelectAll()
        {
            selection = content.text;
        }

        public void Copy()
        {
            Debug.Log("Copy " + selection);
        }
    }
}

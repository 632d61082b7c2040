// Stand-in for the Unity engine: keyboard input and the immediate-mode GUI (GUI, GUILayout). The
// host presses a key for one frame with Input.Press; OnGUI's labels and buttons are kept for the
// frame that drew them (GUI.Shown, printed by the host's screen), and GUI.Click makes the button
// of that text answer true the next time it is drawn. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A = 97,
        S = 115,
        W = 119,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();
        static int sFrame = -1;

        /// <summary>The key counts as pressed down during the next frame.</summary>
        public static void Press(KeyCode key)
        {
            sDown.Add(key);
            sFrame = Time.frameCount + 1;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Time.frameCount == sFrame && sDown.Contains(key);
        }

        internal static void EndFrame()
        {
            if (Time.frameCount >= sFrame) sDown.Clear();
        }
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public static class GUI
    {
        static readonly List<string> sShown = new List<string>();
        static readonly List<string> sDrawing = new List<string>();
        static readonly List<string> sClicks = new List<string>();

        /// <summary>The labels, text fields and buttons of the last frame's OnGUI, in order drawn.</summary>
        public static IList<string> Shown
        {
            get { return sShown.AsReadOnly(); }
        }

        /// <summary>The next button drawn with this text answers true once.</summary>
        public static void Click(string text)
        {
            sClicks.Add(text);
        }

        internal static void EndFrame()
        {
            sShown.Clear();
            sShown.AddRange(sDrawing);
            sDrawing.Clear();
        }

        internal static bool Button(string text)
        {
            sDrawing.Add("[" + text + "]");
            return sClicks.Remove(text);
        }

        internal static void Label(string text)
        {
            sDrawing.Add(text);
        }

        public static bool Button(Rect position, string text)
        {
            return Button(text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Label(text);
        }
    }

    public static class GUILayout
    {
        public static bool Button(string text)
        {
            return GUI.Button(text);
        }

        public static void Label(string text)
        {
            GUI.Label(text);
        }

        public static string TextField(string text)
        {
            GUI.Label("<" + text + ">");
            return text;
        }
    }
}

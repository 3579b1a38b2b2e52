// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, GUISkin, GUIContent): drawing does
// nothing; presses and text queued by the player program (Host.PressGui / Host.TypeGui) are the
// input of the next OnGUI pass.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        internal static readonly List<string> presses = new List<string>();
        internal static string typed;

        public static GUISkin skin { get; } = new GUISkin();

        public static void Box(Rect position, string text, GUIStyle style = null)
        {
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }

        /// <summary>
        /// Buttons are matched by text alone, so in one pass every button with a queued label
        /// returns true; Unity reports a click only for the control that was clicked.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style = null) => presses.Contains(text);

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) => presses.Contains(text) ? !value : value;

        /// <summary>
        /// The typed text replaces the whole value and goes to the first field drawn in the pass;
        /// in Unity keys go to the focused field and edit its text.
        /// </summary>
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            if (typed is null)
            {
                return text;
            }
            string t = typed;
            typed = null;
            return maxLength > 0 && t.Length > maxLength ? t.Substring(0, maxLength) : t;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) => scrollPosition;

        public static void EndScrollView()
        {
        }

        internal static void EndPass()
        {
            presses.Clear();
            typed = null;
        }
    }

    public class GUIContent
    {
        internal string text;

        public GUIContent(string text)
        {
            this.text = text;
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public int fontSize;
        public bool wordWrap;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), focused = new GUIStyleState();

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            wordWrap = other.wordWrap;
            alignment = other.alignment;
            normal = Copy(other.normal);
            hover = Copy(other.hover);
            focused = Copy(other.focused);
        }

        private static GUIStyleState Copy(GUIStyleState s) => new GUIStyleState { textColor = s.textColor, background = s.background };

        // Nothing is laid out: every text is one line high.
        public float CalcHeight(GUIContent content, float width) => 22f;
    }

    public class GUISkin
    {
        public GUIStyle box = new GUIStyle(), button = new GUIStyle(), toggle = new GUIStyle(), textField = new GUIStyle();
    }
}

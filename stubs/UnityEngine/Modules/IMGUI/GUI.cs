// Stand-in for Unity's UnityEngine.GUI (immediate-mode GUI): state kept, controls return what they were given and no click ever arrives; draws nothing.
namespace UnityEngine
{
    public class GUI
    {
        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static int depth { get; set; }

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }

        public static void Box(Rect position, string text, GUIStyle style) { }

        public static void DrawTexture(Rect position, Texture image) { }

        // No pointer input reaches the headless GUI, so a button is never clicked.
        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }

        public static bool Toggle(Rect position, bool value, string text) { return value; }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return value; }

        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return text; }

        public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style) { return password; }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }

        public static void EndScrollView() { }
    }
}

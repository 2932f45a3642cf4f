// Stand-in for Unity's UnityEngine.UI.LayoutUtility: the preferred size of a layout element, from the Text on it (estimated).
namespace UnityEngine.UI
{
    public static class LayoutUtility
    {
        // Unity takes the largest preferred height of the object's layout elements; here the only one is Text.
        public static float GetPreferredHeight(RectTransform rect)
        {
            float height = 0f;
            foreach (Text text in rect.GetComponents<Text>())
                if (text.isActiveAndEnabled)
                    height = Mathf.Max(height, text.preferredHeight);
            return height;
        }
    }
}

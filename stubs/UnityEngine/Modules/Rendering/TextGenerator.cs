// Stand-in for Unity's UnityEngine.TextGenerator: the extents of the last laid-out text kept as state; lays out nothing itself.
namespace UnityEngine
{
    public sealed class TextGenerator
    {
        // Set by whoever measures the text (the UI Text stand-in); empty until then.
        public Rect rectExtents { get; set; }
    }
}

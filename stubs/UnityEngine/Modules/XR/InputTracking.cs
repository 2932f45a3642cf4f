// Stand-in for Unity's UnityEngine.XR.InputTracking and XRNode: no tracked devices exist headless, so every node rests at the origin; tracks nothing.
namespace UnityEngine.XR
{
    public enum XRNode
    {
        Head = 3,
        LeftHand = 4,
        RightHand = 5,
    }

    public static class InputTracking
    {
        public static Vector3 GetLocalPosition(XRNode node)
        {
            return Vector3.zero;
        }

        public static Quaternion GetLocalRotation(XRNode node)
        {
            return Quaternion.identity;
        }

        // Nothing is tracked, so there is no pose to recentre.
        public static void Recenter()
        {
        }
    }
}

// Stand-in for Unity's UnityEngine.LayerMask: a 32-bit layer bit mask, convertible to and from int.
namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layer names; the game's own layer names live in project settings that are absent here,
        // so GetMask ignores them as Unity ignores unknown names.
        private static readonly string[] layerNames =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI",
        };

        private int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = System.Array.IndexOf(LayerMask.layerNames, name);
                if (name != null && layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }
}

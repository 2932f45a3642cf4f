// Stand-in for Unity's UnityEngine.UI.Navigation: how keyboard/controller navigation leaves a Selectable.
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public struct Navigation
    {
        // Unity's values.
        public enum Mode
        {
            None = 0,
            Automatic = 3,
        }

        public Mode mode { get; set; }
    }
}

// Stand-in for Unity's UnityEngine.UI.Button: a Selectable whose click is onClick.Invoke().
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        // Listeners added at run time are not copied by Instantiate (Unity copies only persistent ones).
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}

// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: the current event system and its selected object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        // Enabled event systems in the order they were enabled; as in Unity, current is the first of them.
        static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        GameObject m_CurrentSelected;

        public static EventSystem current => s_EventSystems.Count > 0 ? s_EventSystems[0] : null;

        public GameObject currentSelectedGameObject => m_CurrentSelected;

        public void SetSelectedGameObject(GameObject selected) => m_CurrentSelected = selected;

        protected virtual void OnEnable() => s_EventSystems.Add(this);

        protected virtual void OnDisable() => s_EventSystems.Remove(this);
    }
}

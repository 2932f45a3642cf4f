// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster: the canvas raycaster's blocking settings kept as state; no rays are cast.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects
        {
            None = 0,
        }

        [SerializeField] BlockingObjects m_BlockingObjects = BlockingObjects.None;

        // Unity's "no mask set" value: every layer blocks.
        [SerializeField] protected LayerMask m_BlockingMask = -1;

        public BlockingObjects blockingObjects
        {
            get => m_BlockingObjects;
            set => m_BlockingObjects = value;
        }
    }
}

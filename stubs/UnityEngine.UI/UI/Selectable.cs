// Stand-in for Unity's UnityEngine.UI.Selectable: base of the interactive UI controls (colours, navigation, interactable, selection).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };

        // Unity's default colour block.
        [SerializeField] ColorBlock m_Colors = new ColorBlock
        {
            normalColor = new Color(1f, 1f, 1f, 1f),
            highlightedColor = new Color(245f / 255f, 245f / 255f, 245f / 255f, 1f),
            pressedColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 1f),
            disabledColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 128f / 255f),
            colorMultiplier = 1f,
        };

        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public Navigation navigation
        {
            get => m_Navigation;
            set => m_Navigation = value;
        }

        public ColorBlock colors
        {
            get => m_Colors;
            set => m_Colors = value;
        }

        public bool interactable
        {
            get => m_Interactable;
            // Unlike Unity, turning this off here leaves the object selected; Unity clears the
            // EventSystem's selection if this object was selected.
            set => m_Interactable = value;
        }

        public Graphic targetGraphic
        {
            get => m_TargetGraphic;
            set => m_TargetGraphic = value;
        }

        public virtual void Select()
        {
            if (EventSystem.current == null)
                return;
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        // In Unity these only run the highlight colour transition, which is not drawn here.
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }
}

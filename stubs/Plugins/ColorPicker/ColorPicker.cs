// Stand-in for Advanced Color Picker's AdvancedColorPicker.ColorPicker: a colour picker that fires its change event when its colour changes.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace AdvancedColorPicker
{
    [Serializable]
    public class ColorChangedEvent : UnityEvent<Color>
    {
    }

    public class ColorPicker : MonoBehaviour
    {
        public ColorChangedEvent OnColorChanged = new ColorChangedEvent();

        private Color currentColor = Color.white;

        // Setting a different colour fires OnColorChanged with it.
        public Color CurrentColor
        {
            get => currentColor;
            set
            {
                if (currentColor == value) return;
                currentColor = value;
                OnColorChanged.Invoke(value);
            }
        }
    }
}

// Stands in for part of the Unity engine: UnityEngine.UI (values held, listeners invoked,
// nothing drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public abstract class BaseMeshEffect : UIBehaviour { }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
    }

    public class Outline : Shadow { }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        Image targetImage;

        public bool interactable { get; set; } = true;
        public SpriteState spriteState { get; set; }

        public Image image
        {
            get { return targetImage ? targetImage : GetComponent<Image>(); }
            set { targetImage = value; }
        }

        /// <summary>
        /// All four navigation lookups give null here, unlike Unity, which searches for a
        /// neighbouring Selectable.
        /// </summary>
        public Selectable FindSelectableOnUp() { return null; }
        public Selectable FindSelectableOnDown() { return null; }
        public Selectable FindSelectableOnLeft() { return null; }
        public Selectable FindSelectableOnRight() { return null; }

        public virtual void Select()
        {
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        /// <summary>Raises onValueChanged only when the value changes.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        public class OnChangeEvent : UnityEvent<string> { }

        string value = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        /// <summary>Raises onValueChanged when the text changes.</summary>
        public string text
        {
            get { return value; }
            set
            {
                string v = value ?? "";
                if (this.value == v) return;
                this.value = v;
                onValueChanged.Invoke(v);
            }
        }

        internal bool focused;

        public void ActivateInputField()
        {
            // Only a flag is set; no caret, keyboard or editing starts as in Unity.
            focused = true;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Select();
            ActivateInputField();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float current;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;

        /// <summary>Kept within minValue..maxValue; raises onValueChanged when it changes.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (current == v) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>Sets the value without raising onValueChanged.</summary>
        public void SetValueWithoutNotify(float input)
        {
            current = Mathf.Clamp(input, minValue, maxValue);
        }
    }

    public class ScrollRect : UIBehaviour { }

    public abstract class LayoutGroup : UIBehaviour { }

    /// <summary>
    /// No children are arranged, unlike Unity, which lays them out in a grid.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup { }
}

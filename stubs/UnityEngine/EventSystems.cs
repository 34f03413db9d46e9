// Stands in for part of the Unity engine: UnityEngine.EventSystems (the selection and the pointer
// events the player loop's click command sends).
using System;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static EventSystem instance;
        GameObject selected;

        /// <summary>The event system of the scene, or one made at first use and kept outside the scenes.</summary>
        public static EventSystem current
        {
            get
            {
                if (instance) return instance;
                foreach (Object o in Engine.FindLive(typeof(EventSystem), true)) { instance = (EventSystem)o; return instance; }
                // With no event system found, this stub makes one, whereas Unity's current is then
                // null.
                GameObject go = new GameObject("EventSystem", null);
                instance = go.AddComponent<EventSystem>();
                return instance;
            }
        }

        public GameObject currentSelectedGameObject { get { return selected ? selected : null; } }

        public void SetSelectedGameObject(GameObject selected)
        {
            // Only stores the object; Unity also sends deselect and select events to the old and
            // new selection.
            this.selected = selected;
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            this.selected = selected;
        }
    }

    public abstract class AbstractEventData { }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public InputButton button { get; set; }
    }

    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

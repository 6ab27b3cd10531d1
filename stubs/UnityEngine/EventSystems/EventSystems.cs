// Stand-in for UnityEngine.EventSystems: UIBehaviour, EventSystem (current = the last one enabled), the pointer event
// data and the handler interfaces the game implements. The pointer is never over UI here.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => enabled && gameObject.activeInHierarchy;
        public bool IsDestroyed() => this == null;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public class BaseEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
        public bool used { get; private set; }
        public void Use() => used = true;
        public void Reset() => used = false;
        public GameObject selectedObject
        {
            get => m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null;
            set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; } = 1;
        public float clickTime { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerEnter { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        public GameObject firstSelectedGameObject;
        public bool sendNavigationEvents = true;
        public int pixelDragThreshold = 5;
        GameObject selected;

        /// <summary>The most recently enabled event system (or the one last assigned).</summary>
        public static EventSystem current
        {
            get
            {
                for (int i = systems.Count - 1; i >= 0; i--)
                    if (systems[i] != null) return systems[i];
                return null;
            }
            set
            {
                if (value == null) return;
                systems.Remove(value);
                systems.Add(value);
            }
        }

        public GameObject currentSelectedGameObject => selected != null ? selected : null;
        /// <summary>
        /// Stores the object and nothing else, for either overload. Unity's SetSelectedGameObject
        /// also sends a deselect event to the old selection and a select event to the new one, and
        /// neither happens here.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => this.selected = selected;
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) => this.selected = selected;

        /// <summary>Taps come from the player onto world objects, so the pointer is never over a UI element.</summary>
        public bool IsPointerOverGameObject() => false;
        /// <summary>
        /// Gives false for every pointer id. Unity asks the current input module whether that
        /// pointer is over a UI object.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) => false;

        protected virtual void OnEnable()
        {
            systems.Remove(this);
            systems.Add(this);
            if (selected == null && firstSelectedGameObject != null) selected = firstSelectedGameObject;
        }
        protected virtual void OnDisable() => systems.Remove(this);
    }
}

// Stand-in for the Unity engine's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): recorders whose
// Button.onClick is a working UnityEvent and whose EventTrigger entries are invoked by the host or a test.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }

    public class EventSystem : UIBehaviour
    {
        internal static bool pointerOverUI;
        static EventSystem detached;
        // The scene's event system, else one outside any scene; IsPointerOverGameObject is the host's setting.
        public static EventSystem current
        {
            get { return FindObjectOfType<EventSystem>() ?? (detached ?? (detached = new EventSystem())); }
            // Assignments are ignored. In Unity they change which event system is current.
            set { }
        }
        /// <summary>
        /// This returns the host's flag. Unity raycasts the UI under the pointer instead.
        /// </summary>
        public bool IsPointerOverGameObject() { return pointerOverUI; }
        public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }
    }

    public enum EventTriggerType { PointerDown, PointerUp, PointerClick }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();
        // What the input module does for a pointer event on this object.
        public void Raise(EventTriggerType type)
        {
            World.OnMainThread(() =>
            {
                foreach (Entry e in triggers.Where(t => t.eventID == type).ToArray()) e.callback.Invoke(new BaseEventData(EventSystem.current));
            });
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        Color colorValue = Color.white;
        public int RebuildRequests { get; private set; }
        public Color color { get { return colorValue; } set { colorValue = value; SetVerticesDirty(); } }
        public bool raycastTarget { get; set; } = true;
        public virtual void SetMaterialDirty() { RebuildRequests++; }
        public virtual void SetVerticesDirty() { RebuildRequests++; }
        public virtual void SetAllDirty() { SetMaterialDirty(); SetVerticesDirty(); }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        Sprite spriteValue;
        public Sprite sprite { get { return spriteValue; } set { spriteValue = value; SetAllDirty(); } }
        /// <summary>
        /// The value is stored as given. Unity clamps fillAmount to the range 0 to 1 and marks the
        /// vertices dirty.
        /// </summary>
        public float fillAmount { get; set; } = 1f;
    }

    public class Selectable : UIBehaviour { public bool interactable { get; set; } = true; }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        // What a click on the button does.
        public void Click() { if (isActiveAndEnabled && interactable) World.OnMainThread(onClick.Invoke); }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public bool horizontal = true;
        public Vector2 velocity;
        /// <summary>
        /// This is a plain field here. In Unity it is derived from the content's position, and
        /// setting it moves the content.
        /// </summary>
        public Vector2 normalizedPosition;
        public float horizontalNormalizedPosition { get { return normalizedPosition.x; } set { normalizedPosition.x = value; } }
        public float verticalNormalizedPosition { get { return normalizedPosition.y; } set { normalizedPosition.y = value; } }
        public void StopMovement() { velocity = Vector2.zero; }
    }

    public class GraphicRaycaster : UIBehaviour { }
}

// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// the UI components keep their values; a Button's onClick is a UnityEvent whose inspector
// (persistent) listeners follow Instantiate to the copies; the event system's handlers are called
// by Engine.Click, the start's click command.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<(Object target, Action<Object> call)> persistent = new List<(Object, Action<Object>)>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        /// <summary>Clears the listeners added in code; the inspector's stay.</summary>
        public void RemoveAllListeners() => listeners.Clear();

        /// <summary>An inspector listener: a call on a target object, which a copy of the object points at its own copy.</summary>
        public void AddPersistentListener<T>(T target, Action<T> call) where T : Object =>
            persistent.Add((target, o => call((T)o)));

        public void Invoke()
        {
            foreach (var (target, call) in persistent.ToArray())
                if (target != null) call(target);
            foreach (UnityAction a in listeners.ToArray()) a();
        }

        internal UnityEvent CopyFor(Dictionary<Object, Object> map)
        {
            UnityEvent copy = new UnityEvent();
            foreach (var (target, call) in persistent)
                copy.persistent.Add((target != null && map.TryGetValue(target, out Object mapped) ? mapped : target, call));
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public void SetNativeSize()
        {
            // Any sprite gives a fixed 100 by 100, unlike Unity, which sizes the image to the
            // sprite's own pixel size.
            if (sprite != null) ((RectTransform)transform).sizeDelta = new Vector2(100, 100);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public Text() { color = new Color(0.196f, 0.196f, 0.196f, 1f); }
        /// <summary>
        /// Counts only newline-separated lines at 1.2 times the font size, with no wrapping or font
        /// metrics: two lines at size 14 give 33.6.
        /// </summary>
        public float preferredHeight => (text.Split('\n').Length) * fontSize * 1.2f;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class Shadow : MonoBehaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }

    public class LayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class LayoutElement : MonoBehaviour
    {
        public float minWidth = -1;
    }

    public class ScrollRect : MonoBehaviour { }
    public class GraphicRaycaster : MonoBehaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; internal set; }
        /// <summary>Taps of the start land on the game's world, never on the UI.</summary>
        public bool IsPointerOverGameObject() => false;
        void OnEnable() { current = this; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

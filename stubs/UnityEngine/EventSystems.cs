// Stand-in for the game engine's UI event system (namespace UnityEngine.EventSystems): the pointer handler
// interfaces a script can implement, the event data they receive and the UI behaviour base. There is no UI
// raycasting here: the stand-in's host points at objects with EngineHost.Point/Click, which send the OnMouse
// messages; nothing calls the handlers by itself (a test may call them with a PointerEventData).
// Written from the scripts' calls.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    /// <summary>The base of the engine's UI components.</summary>
    public abstract partial class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>The scene's event system: which object is selected. No raycasting.</summary>
    public partial class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public bool sendNavigationEvents { get; set; } = true;
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) => currentSelectedGameObject = selected;
        /// <summary>True when the host points at an object (EngineHost.Point).</summary>
        public bool IsPointerOverGameObject() => EngineHost.Pointed != null;
        public bool IsPointerOverGameObject(int pointerId) => IsPointerOverGameObject();
    }

    public partial class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentInputModule = eventSystem; }
        protected EventSystem currentInputModule;
        public GameObject selectedObject { get; set; }
        public bool used { get; private set; }
        public void Use() => used = true;
        public void Reset() => used = false;
    }

    public partial class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int clickCount { get; set; } = 1;
        public float clickTime { get; set; }
        public int pointerId { get; set; } = -1;
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerClick { get; set; }
        public GameObject rawPointerPress { get; set; }
        public bool eligibleForClick { get; set; }
        public bool dragging { get; set; }
        public List<GameObject> hovered { get; } = new List<GameObject>();
    }
}

// Stand-in for the game engine's UI event system (namespace UnityEngine.EventSystems): the pointer click handler
// interface a script implements, the event data it receives and the UI behaviour base. There is no UI
// raycasting here: the stand-in's host points at objects with EngineHost.Point/Click, which send the OnMouse
// messages; nothing calls the handler by itself (a test may call it with a PointerEventData).
// Written from the scripts' calls.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    /// <summary>The base of the engine's UI components.</summary>
    public abstract partial class UIBehaviour : MonoBehaviour { }

    public partial class BaseEventData { }

    public partial class PointerEventData : BaseEventData { }
}

// Stand-in for UnityEngine.EventSystems event data (Unity UI): BaseEventData, PointerEventData and RaycastResult hold their values.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
    }

    public struct RaycastResult
    {
    }
}

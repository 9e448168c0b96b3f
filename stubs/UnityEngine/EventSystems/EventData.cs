// Stand-in for Unity's BaseEventData and PointerEventData (UnityEngine.EventSystems): the data an input event carries.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            eligibleForClick = false;
            pointerId = -1;
            useDragThreshold = true;
        }

        public GameObject pointerEnter { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; }
        // Screen pixels.
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public bool useDragThreshold { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }
        // The camera of the pressed object's canvas (null for an overlay canvas), as the raycaster would give.
        public Camera enterEventCamera { get; set; }
        public Camera pressEventCamera { get; set; }
        public GameObject pointerPress { get; set; }

        public bool IsPointerMoving()
        {
            return delta.sqrMagnitude > 0f;
        }
    }
}

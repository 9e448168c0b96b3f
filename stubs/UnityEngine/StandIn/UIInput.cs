// Stand-in only (no Unity counterpart): the host's finger on the UI - taps and drags delivered to the EventSystems handlers as Unity's touch input does.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.StandIn
{
    public static class UIInput
    {
        private static PointerEventData s_Pointer;
        private static GameObject s_Over;
        private static readonly List<GameObject> s_Hovered = new List<GameObject>();
        private static GameObject s_LastPress;
        private static float s_LastPressTime;
        private static int s_ClickCount;

        static UIInput()
        {
            Engine.OnReset += () =>
            {
                s_Pointer = null;
                s_Over = null;
                s_Hovered.Clear();
                s_LastPress = null;
                s_ClickCount = 0;
            };
        }

        // Taps the object: enter, down, up, click, exit. True when the click reached an IPointerClickHandler (Button,
        // Toggle, ...; a non-interactable Button still counts, it just does nothing).
        public static bool Click(GameObject go)
        {
            return PointerDown(go) && PointerUp();
        }

        // Presses on the object, moves the finger by `delta` screen pixels over `seconds` (one move a frame, the
        // frames run here), then lifts it. The drag begins once the finger is past the event system's drag threshold.
        public static void Drag(GameObject go, Vector2 delta, float seconds = 0.2f)
        {
            if (!PointerDown(go))
            {
                return;
            }
            int steps = seconds > 0f ? Mathf.Max(1, Mathf.RoundToInt(seconds * 60f)) : 1;
            for (int i = 0; i < steps; i++)
            {
                if (seconds > 0f)
                {
                    Engine.RunFrames(1);
                }
                PointerMove(delta / steps);
            }
            PointerUp();
        }

        // Finger down on the object's centre (Input's pointer follows the finger). False (and nothing sent) when
        // the object is inactive or a CanvasGroup above it does not block raycasts, so a real tap could not land on it.
        public static bool PointerDown(GameObject go)
        {
            if (s_Pointer != null)
            {
                PointerUp();
            }
            if (go == null || !go.activeInHierarchy || !CanvasGroup.Allows(go, true))
            {
                return false;
            }
            Camera cam = EventCamera(go);
            PointerEventData e = new PointerEventData(EventSystem.current);
            e.pointerId = 0;
            e.button = PointerEventData.InputButton.Left;
            e.position = ScreenPosition(go);
            e.pressPosition = e.position;
            e.delta = Vector2.zero;
            e.eligibleForClick = true;
            e.useDragThreshold = true;
            e.dragging = false;
            e.pressEventCamera = cam;
            e.enterEventCamera = cam;
            s_Pointer = e;
            s_Over = go;
            Engine.SetPointer(e.position, true);

            e.pointerEnter = go;
            s_Hovered.Clear();
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                s_Hovered.Add(t.gameObject);
                ExecuteEvents.Execute(t.gameObject, e, ExecuteEvents.pointerEnterHandler);
            }

            GameObject pressed = ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerDownHandler);
            if (pressed == null)
            {
                pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            }
            float time = Time.unscaledTime;
            s_ClickCount = pressed != null && pressed == s_LastPress && time - s_LastPressTime < 0.3f ? s_ClickCount + 1 : 1;
            s_LastPress = pressed;
            s_LastPressTime = time;
            e.clickCount = s_ClickCount;
            e.clickTime = time;
            e.pointerPress = pressed;
            e.rawPointerPress = go;

            e.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            if (e.pointerDrag != null)
            {
                ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.initializePotentialDrag);
            }
            return true;
        }

        // Moves the finger that is down by `delta` screen pixels: begins the drag past the threshold (the press is
        // then released without a click, unless the pressed object is the dragged one), then sends OnDrag.
        public static void PointerMove(Vector2 delta)
        {
            PointerEventData e = s_Pointer;
            if (e == null)
            {
                return;
            }
            e.position += delta;
            e.delta = delta;
            Engine.SetPointer(e.position, true);
            if (e.pointerDrag == null || !e.IsPointerMoving())
            {
                return;
            }
            if (!e.dragging)
            {
                EventSystem es = EventSystem.current;
                float threshold = es != null ? es.pixelDragThreshold : 10f;
                if (!e.useDragThreshold || (e.pressPosition - e.position).sqrMagnitude >= threshold * threshold)
                {
                    ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.beginDragHandler);
                    e.dragging = true;
                }
            }
            if (e.dragging)
            {
                if (e.pointerPress != e.pointerDrag)
                {
                    ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
                    e.eligibleForClick = false;
                    e.pointerPress = null;
                    e.rawPointerPress = null;
                }
                ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.dragHandler);
            }
        }

        // Lifts the finger (still over the object it pressed): up, click when the press is still eligible, else
        // drop; end of drag; exit. True when a click handler got the click.
        public static bool PointerUp()
        {
            PointerEventData e = s_Pointer;
            if (e == null)
            {
                return false;
            }
            s_Pointer = null;
            Engine.SetPointer(e.position, false);
            bool clicked = false;
            ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
            GameObject upHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(s_Over);
            if (e.pointerPress != null && e.pointerPress == upHandler && e.eligibleForClick)
            {
                clicked = ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerClickHandler);
            }
            else if (e.pointerDrag != null && e.dragging)
            {
                ExecuteEvents.ExecuteHierarchy(s_Over, e, ExecuteEvents.dropHandler);
            }
            e.eligibleForClick = false;
            e.pointerPress = null;
            e.rawPointerPress = null;
            if (e.pointerDrag != null && e.dragging)
            {
                ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.endDragHandler);
            }
            e.dragging = false;
            e.pointerDrag = null;
            foreach (GameObject hovered in s_Hovered.ToArray())
            {
                ExecuteEvents.Execute(hovered, e, ExecuteEvents.pointerExitHandler);
            }
            s_Hovered.Clear();
            e.pointerEnter = null;
            s_Over = null;
            return clicked;
        }

        // The camera of the object's root canvas (null for an overlay canvas or none).
        public static Camera EventCamera(GameObject go)
        {
            Canvas canvas = go == null ? null : go.GetComponentInParent<Canvas>();
            return canvas == null ? null : canvas.eventCamera;
        }

        // The centre of the object's rect (or its position) in screen pixels, through its canvas camera.
        public static Vector2 ScreenPosition(GameObject go)
        {
            RectTransform rt = go.GetComponent<RectTransform>();
            Vector3 center = go.transform.position;
            if (rt != null)
            {
                Vector3[] corners = new Vector3[4];
                rt.GetWorldCorners(corners);
                center = (corners[0] + corners[2]) * 0.5f;
            }
            return RectTransformUtility.WorldToScreenPoint(EventCamera(go), center);
        }
    }
}

// Stand-in of Unity (UnityEngine): the host's pointer driver (what the input module does) and test switches. Not Unity's code; written from the game's calls.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>State of the one pointer (mouse / first finger) between PointerDown and PointerUp.</summary>
        static class Pointer
        {
            internal static PointerEventData Data;   // non-null while pressed
            internal static Vector2 Position;
            static Pointer() { Resetting += () => { Data = null; Position = Vector2.zero; }; }
        }

        static PointerEventData NewEventData(Vector2 p) =>
            new PointerEventData(EventSystem.current) { pointerId = -1, position = p, button = PointerEventData.InputButton.Left };

        /// <summary>Press at screen point p: the press target is the first object up from the top hit with a pointer-down or click handler;
        /// the drag target the first with a drag or begin-drag handler.</summary>
        public static void PointerDown(Vector2 p)
        {
            if (Pointer.Data != null) PointerUp(Pointer.Position);
            Pointer.Position = p;
            Input.SetMouse(p, true);
            var data = NewEventData(p);
            data.pressPosition = p;
            data.pointerCurrentRaycast = data.pointerPressRaycast = EventSystem.current.RaycastTop(data);
            var hit = data.pointerCurrentRaycast.gameObject;
            var press = ExecuteEvents.ExecuteHierarchy(hit, data, ExecuteEvents.pointerDownHandler);
            if (press == null) press = ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            data.pointerPress = press;
            data.rawPointerPress = hit;
            data.eligibleForClick = true;
            data.clickTime = Time.unscaledTime;
            data.pointerDrag = DragTarget(hit);
            Pointer.Data = data;
        }

        static GameObject DragTarget(GameObject hit)
        {
            for (var t = hit == null ? null : hit.transform; t != null; t = t.parent)
                if (ExecuteEvents.CanHandleEvent<IDragHandler>(t.gameObject) || ExecuteEvents.CanHandleEvent<IBeginDragHandler>(t.gameObject))
                    return t.gameObject;
            return null;
        }

        /// <summary>Move to p. While pressed, the first movement begins the drag (begin-drag then drag on the drag target); later ones drag.</summary>
        public static void PointerMove(Vector2 p)
        {
            var data = Pointer.Data;
            var old = Pointer.Position;
            Pointer.Position = p;
            Input.SetMouse(p, data != null);
            if (data == null) return;
            data.delta = p - old;
            data.position = p;
            data.pointerCurrentRaycast = EventSystem.current.RaycastTop(data);
            if (data.pointerDrag == null || !data.IsPointerMoving()) return;
            if (!data.dragging)
            {
                if (data.pointerPress != null && data.pointerPress != data.pointerDrag)
                    ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                data.eligibleForClick = false;
                data.pointerPress = null;
                data.rawPointerPress = null;
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
        }

        /// <summary>Release at p (moving there first). Dragging: drop up the chain from the top hit, then end-drag on the drag target.
        /// Otherwise a click when the click handler under p is the press target.</summary>
        public static void PointerUp(Vector2 p)
        {
            var data = Pointer.Data;
            if (data == null) { Pointer.Position = p; Input.SetMouse(p, false); return; }
            if (p != Pointer.Position) PointerMove(p);
            data.delta = Vector2.zero;
            data.position = p;
            data.pointerCurrentRaycast = EventSystem.current.RaycastTop(data);
            var hit = data.pointerCurrentRaycast.gameObject;
            if (data.pointerPress != null) ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            if (!data.dragging && data.eligibleForClick && data.pointerPress != null && data.pointerPress == clickHandler)
            {
                data.clickCount = 1;
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            }
            else if (data.dragging)
            {
                ExecuteEvents.ExecuteHierarchy(hit, data, ExecuteEvents.dropHandler);
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            }
            data.eligibleForClick = false;
            data.dragging = false;
            data.pointerPress = null;
            data.pointerDrag = null;
            Pointer.Data = null;
            Input.SetMouse(p, false);
        }

        /// <summary>Press and release at p.</summary>
        public static void Click(Vector2 p) { PointerDown(p); PointerUp(p); }

        /// <summary>Press at `from`, move to `to` in `steps` even moves (begin-drag, drag), release at `to` (drop, end-drag).</summary>
        public static void Drag(Vector2 from, Vector2 to, int steps = 5)
        {
            PointerDown(from);
            if (steps < 1) steps = 1;
            for (int i = 1; i <= steps; i++) PointerMove(Vector2.Lerp(from, to, (float)i / steps));
            PointerUp(to);
        }

        /// <summary>Advertisements: makes a placement ready (or not) for Advertisement.IsReady / Show. Forgotten on Reset.</summary>
        public static void SetAdReady(string placementId, bool ready = true) => Advertisements.Advertisement.SetReady(placementId, ready);
    }
}

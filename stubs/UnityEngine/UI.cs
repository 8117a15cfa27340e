// A plain stand-in for the game engine (nothing is drawn): input, touches, UI widgets, events, event system.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        int m_fingerId;
        Vector2 m_position;
        TouchPhase m_phase;
        public int fingerId { get { return m_fingerId; } set { m_fingerId = value; } }
        public Vector2 position { get { return m_position; } set { m_position = value; } }
        public TouchPhase phase { get { return m_phase; } set { m_phase = value; } }
    }

    /// <summary>Mouse and touches as the host set them for this frame.</summary>
    public static class Input
    {
        internal static Vector3 s_mouse;
        internal static bool s_held, s_down, s_up;
        internal static Touch[] s_touches = new Touch[0];

        public static Vector3 mousePosition { get { return s_mouse; } }
        public static bool GetMouseButton(int button) { return button == 0 && s_held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { if (call != null) m_listeners.Add(call); }
        public void RemoveAllListeners() { m_listeners.Clear(); }
        /// <summary>Calls every listener; one that throws is logged and the rest still run.</summary>
        public void Invoke()
        {
            foreach (UnityAction a in m_listeners.ToArray())
            {
                try { a(); }
                catch (Exception e) { Host.LogException(e); }
            }
        }
        internal int Count { get { return m_listeners.Count; } }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        string m_text = string.Empty;
        public string text { get { return m_text; } set { m_text = value ?? string.Empty; } }
        internal override Component CloneFor(GameObject target) { return new Text { m_enabled = m_enabled, m_text = m_text }; }
    }

    /// <summary>A press and release over the same active button invoke onClick (listeners are not copied by Instantiate).</summary>
    public class Button : Behaviour
    {
        UnityEvent m_onClick = new UnityEvent();
        public UnityEvent onClick { get { return m_onClick; } set { m_onClick = value ?? new UnityEvent(); } }
        internal override Component CloneFor(GameObject target) { return new Button { m_enabled = m_enabled }; }

        /// <summary>Active, enabled, and the point inside its screen rectangle (and inside any masking parent).</summary>
        internal bool Hit(Vector3 point)
        {
            if (m_destroyed || !m_enabled || gameObject == null || !gameObject.activeInHierarchy || gameObject.m_asset) return false;
            RectTransform rt = gameObject.transform as RectTransform;
            return rt != null && Inside(rt, point) && Unmasked(rt, point);
        }

        /// <summary>Whether the point lies inside every enabled mask above the transform.</summary>
        internal static bool Unmasked(Transform item, Vector3 point)
        {
            for (Transform t = item.m_parent; t != null; t = t.m_parent)
            {
                Mask m = t.m_gameObject.GetComponent<Mask>();
                if (m != null && m.enabled && t is RectTransform && !Inside((RectTransform)t, point)) return false;
            }
            return true;
        }

        internal static bool Inside(RectTransform rt, Vector3 p)
        {
            float x0, y0, x1, y1;
            rt.ScreenRect(out x0, out y0, out x1, out y1);
            return p.x >= x0 && p.x <= x1 && p.y >= y0 && p.y <= y1;
        }
    }

    public class ScrollRect : Behaviour
    {
        public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }
        MovementType m_movementType = MovementType.Elastic;
        RectTransform m_content;
        Scrollbar m_verticalScrollbar;
        public MovementType movementType { get { return m_movementType; } set { m_movementType = value; } }
        public RectTransform content { get { return m_content; } set { m_content = value; } }
        public Scrollbar verticalScrollbar { get { return m_verticalScrollbar; } set { m_verticalScrollbar = value; } }

        Vector3 m_pressPoint, m_contentStart;
        internal bool m_dragging;

        /// <summary>A press inside its rectangle: where it began and where the content stood.</summary>
        internal void Press(Vector3 point)
        {
            m_pressPoint = point;
            m_dragging = false;
            if (m_content != null) m_contentStart = m_content.position;
        }

        /// <summary>
        /// Once the pointer is 10 pixels from the press, shifts the content vertically by the pointer's
        /// change in y; clamped, the content's edges don't pass the viewport's (its own rectangle).
        /// </summary>
        internal void Drag(Vector3 point)
        {
            if (m_content == null || !m_enabled) return;
            float dx = point.x - m_pressPoint.x, dy = point.y - m_pressPoint.y;
            if (!m_dragging && dx * dx + dy * dy < 100f) return;
            m_dragging = true;
            Vector3 at = m_content.position;
            float y = m_contentStart.y + dy;
            RectTransform view = gameObject.transform as RectTransform;
            if (m_movementType == MovementType.Clamped && view != null)
            {
                float vx0, vy0, vx1, vy1, cx0, cy0, cx1, cy1;
                view.ScreenRect(out vx0, out vy0, out vx1, out vy1);
                m_content.ScreenRect(out cx0, out cy0, out cx1, out cy1);
                float shift = y - at.y;
                if (cy1 + shift < vy1) y += vy1 - (cy1 + shift);
                else if (cy0 + shift > vy0) y += vy0 - (cy0 + shift);
            }
            m_content.position = new Vector3(at.x, y, at.z);
        }

        internal override Component CloneFor(GameObject target)
        {
            return new ScrollRect { m_enabled = m_enabled, m_movementType = m_movementType, m_content = m_content, m_verticalScrollbar = m_verticalScrollbar };
        }
        internal override void RemapReferences(Dictionary<Object, Object> map)
        {
            Object o;
            if (m_content != null && map.TryGetValue(m_content, out o)) m_content = (RectTransform)o;
            if (m_verticalScrollbar != null && map.TryGetValue(m_verticalScrollbar, out o)) m_verticalScrollbar = (Scrollbar)o;
        }
    }

    public class Scrollbar : Behaviour
    {
        public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }
        Direction m_direction = Direction.LeftToRight;
        internal Direction direction { get { return m_direction; } }
        public void SetDirection(Direction direction, bool includeRectLayouts) { m_direction = direction; }
        internal override Component CloneFor(GameObject target) { return new Scrollbar { m_enabled = m_enabled, m_direction = m_direction }; }
    }

    /// <summary>Clips the buttons under it to its rectangle (for clicks).</summary>
    public class Mask : Behaviour
    {
        internal override Component CloneFor(GameObject target) { return new Mask { m_enabled = m_enabled }; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        /// <summary>The scene's event system (the first enabled one on an active object).</summary>
        public static EventSystem current
        {
            get
            {
                foreach (GameObject go in Host.LiveView())
                {
                    if (!go.activeInHierarchy) continue;
                    EventSystem e = go.GetComponent<EventSystem>();
                    if (e != null && e.enabled) return e;
                }
                return null;
            }
        }

        /// <summary>Whether the mouse is over an active button's screen rectangle.</summary>
        public bool IsPointerOverGameObject()
        {
            return Host.ButtonAt(Input.s_mouse) != null;
        }

        internal override Component CloneFor(GameObject target) { return new EventSystem { m_enabled = m_enabled }; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Placeholder: the scripts only name this namespace.</summary>
    internal static class SceneManagementPlaceholder { }
}

// A plain stand-in for the game engine (nothing is drawn): objects, components, game objects, transforms, scripts.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    /// <summary>Base of everything the engine owns; a destroyed object compares equal to null.</summary>
    public class Object
    {
        internal bool m_destroyed;
        string m_name = string.Empty;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value ?? string.Empty; }
        }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Host.InstantiateObject(original, false, Vector3.zero, Quaternion.identity);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Host.InstantiateObject(original, true, position, rotation);
        }

        // ---- Destroy ----
        /// <summary>Removes the object (with its children) at the end of the frame.</summary>
        public static void Destroy(Object obj) { Host.ScheduleDestroy(obj, 0f); }
        /// <summary>Removes the object after t seconds of game time.</summary>
        public static void Destroy(Object obj, float t) { Host.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }

        /// <summary>Active scene objects (or components on them) of that type.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Host.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T) found.Add(go as T);
                foreach (Component c in go.m_components)
                    if (!c.m_destroyed && c is T) found.Add(c as T);
            }
            return found.ToArray();
        }

        internal virtual Object CloneAsset() { return null; }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }

        public override string name
        {
            get { return m_gameObject != null ? m_gameObject.name : base.name; }
            set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return m_gameObject == null ? null : m_gameObject.GetComponent<T>();
        }

        /// <summary>A copy of this component's engine data for a clone (scripts: a new instance).</summary>
        internal virtual Component CloneFor(GameObject target)
        {
            return (Component)Activator.CreateInstance(GetType(), true);
        }
        /// <summary>After a whole hierarchy is cloned: point references inside it at the copies.</summary>
        internal virtual void RemapReferences(Dictionary<Object, Object> map) { }
        internal virtual void OnAdded() { }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        /// <summary>
        /// Setting enabled here sends no OnEnable or OnDisable message, while Unity sends OnEnable
        /// or OnDisable to the script when the value changes.
        /// </summary>
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;

        /// <summary>Runs the routine at once up to its first yield; the engine resumes it afterwards.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartRoutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Host.StopRoutines(this);
        }

        internal override Component CloneFor(GameObject target)
        {
            MonoBehaviour mb = (MonoBehaviour)Activator.CreateInstance(GetType(), true);
            mb.m_enabled = m_enabled;
            return mb;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_asset;

        /// <summary>A new object at the root, active, with a Transform.</summary>
        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Host.RegisterObject(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool wasActive = activeInHierarchy;
            m_activeSelf = value;
            // Deactivating here only stops the coroutines in the tree; Unity also sends OnDisable
            // to the scripts, and OnEnable when the object is activated again.
            if (wasActive && !activeInHierarchy) Host.StopRoutinesInTree(this);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && c is T) return (T)c;
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_transform;
            if (type == typeof(RectTransform))
            {
                if (m_transform is RectTransform) return m_transform;
                RectTransform rt = new RectTransform();
                m_transform.MoveStateTo(rt);
                rt.m_gameObject = this;
                m_components[0] = rt;
                m_transform.m_destroyed = true;
                m_transform = rt;
                return rt;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
            c.OnAdded();
            if (c is MonoBehaviour && !m_asset) Host.RegisterScript((MonoBehaviour)c);
        }

        /// <summary>The first active object of that name ("a/b" also matches a path of parents).</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Host.LiveView())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.m_transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_parent;
                    ok = t != null && t.m_gameObject.name == parts[i];
                }
                if (ok && name.StartsWith("/") && t.m_parent != null) ok = false;
                if (ok) return go;
            }
            return null;
        }

        /// <summary>Named "Cube"/"Quad"/"Sphere": a MeshFilter, a Renderer with its own white material, a BoxCollider of the mesh's size.</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            Mesh mesh = new Mesh(type);
            go.AddComponent<MeshFilter>().mesh = mesh;
            Renderer r = go.AddComponent<Renderer>();
            r.SetOwnMaterial(new Material(Shader.Find("Standard")));
            // Every primitive gets a BoxCollider in this stub, while Unity gives a sphere a
            // SphereCollider, a capsule a CapsuleCollider, and a plane or quad a MeshCollider.
            go.AddComponent<BoxCollider>().size = mesh.BoxSize;
            return go;
        }
    }

    /// <summary>Position, rotation and scale under a parent; enumerates its children.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        internal Transform() { }

        internal void MoveStateTo(Transform other)
        {
            other.m_localPosition = m_localPosition;
            other.m_localRotation = m_localRotation;
            other.m_localScale = m_localScale;
            other.m_parent = m_parent;
            other.m_children = m_children;
            foreach (Transform c in m_children) c.m_parent = other;
            if (m_parent != null)
            {
                int i = m_parent.m_children.IndexOf(this);
                if (i >= 0) m_parent.m_children[i] = other;
            }
            m_children = new List<Transform>();
            m_parent = null;
        }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = Quaternion.Normalize(value); } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        /// <summary>The parent whose pose this one follows: a UI object under a non-UI parent is an
        /// overlay canvas, placed in screen pixels whatever its parent does.</summary>
        internal virtual Transform Pose { get { return m_parent; } }

        public Vector3 position
        {
            get { return Pose == null ? m_localPosition : Pose.TransformPoint(m_localPosition); }
            set { m_localPosition = Pose == null ? value : Pose.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return Pose == null ? m_localRotation : Quaternion.Normalize(Quaternion.Mul(Pose.rotation, m_localRotation)); }
            set
            {
                Quaternion v = Quaternion.Normalize(value);
                m_localRotation = Pose == null ? v : Quaternion.Normalize(Quaternion.Mul(Quaternion.Inverse(Pose.rotation), v));
            }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        internal Vector3 lossyScale
        {
            get { return Pose == null ? m_localScale : Vector3.Scale(Pose.lossyScale, m_localScale); }
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = Vector3.Add(Quaternion.Rotate(m_localRotation, Vector3.Scale(m_localScale, p)), m_localPosition);
            return Pose == null ? q : Pose.TransformPoint(q);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = Pose == null ? p : Pose.InverseTransformPoint(p);
            q = Quaternion.Rotate(Quaternion.Inverse(m_localRotation), Vector3.Sub(q, m_localPosition));
            return new Vector3(Div(q.x, m_localScale.x), Div(q.y, m_localScale.y), Div(q.z, m_localScale.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        /// <summary>Moves under p (null: the root), keeping the world pose.</summary>
        public void SetParent(Transform p)
        {
            if (ReferenceEquals(p, null) || p.m_destroyed) p = null;
            if (p == m_parent && !ReferenceEquals(p, null)) return;
            if (ReferenceEquals(p, null) && ReferenceEquals(m_parent, null)) return;
            for (Transform t = p; t != null; t = t.m_parent)
                if (ReferenceEquals(t, this)) throw new InvalidOperationException("Cannot make a transform a child of itself or of its own children.");
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            position = pos;
            rotation = rot;
            if (Pose == null) m_localScale = scale;
            else
            {
                Vector3 ps = Pose.lossyScale;
                m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }

        public Vector3 right { get { return Quaternion.Rotate(rotation, Vector3.Right); } }
        public Vector3 up { get { return Quaternion.Rotate(rotation, Vector3.Up); } }
        public Vector3 forward { get { return Quaternion.Rotate(rotation, Vector3.Forward); } }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_children.Count) throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
            return m_children[index];
        }

        /// <summary>Walks a path of direct children ("a/b"), inactive ones included.</summary>
        public Transform Find(string path)
        {
            if (path == null) return null;
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.m_children)
                    if (c.m_gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = Vector3.Add(point, Quaternion.Rotate(q, Vector3.Sub(position, point)));
            rotation = Quaternion.Mul(q, rotation);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = Vector3.Sub(worldPosition, position);
            if (d.Length < 1e-9f) return;
            rotation = Quaternion.LookRotation(d, Vector3.Up);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_children).GetEnumerator();
        }

        internal override Component CloneFor(GameObject target) { return null; }
    }

    /// <summary>UI transform: positions are screen pixels; position is the centre of a sizeDelta rectangle.</summary>
    public class RectTransform : Transform
    {
        Vector2 m_sizeDelta = new Vector2(100f, 100f);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        internal override Transform Pose { get { return m_parent as RectTransform; } }

        public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }
        public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Rect rect
        {
            // Here the size always equals sizeDelta, while in Unity sizeDelta equals the size only
            // when the anchors meet at one point.
            get { return new Rect(-m_pivot.x * m_sizeDelta.x, -m_pivot.y * m_sizeDelta.y, m_sizeDelta.x, m_sizeDelta.y); }
        }

        internal void CopyGeometryFrom(RectTransform o)
        {
            m_sizeDelta = o.m_sizeDelta;
            m_pivot = o.m_pivot;
        }

        /// <summary>Screen rectangle (min x, min y, max x, max y) around position, scaled by the parents.</summary>
        internal void ScreenRect(out float x0, out float y0, out float x1, out float y1)
        {
            Vector3 p = position;
            Vector3 s = lossyScale;
            float hw = Math.Abs(m_sizeDelta.x * s.x) * 0.5f, hh = Math.Abs(m_sizeDelta.y * s.y) * 0.5f;
            x0 = p.x - hw; x1 = p.x + hw; y0 = p.y - hh; y1 = p.y + hh;
        }
    }

    // ---- yield instructions ----
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
        public WaitForFixedUpdate() { }
    }

    /// <summary>Handle of a running routine; yielding it waits until the routine ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal Host.Routine m_routine;
        internal Coroutine(Host.Routine r) { m_routine = r; }
    }

    // ---- time, screen, application, resources ----
    public static class Time
    {
        /// <summary>One frame: 1/60 s.</summary>
        public static float deltaTime { get { return Host.FrameSeconds; } }
        /// <summary>One physics step: one a frame, so 1/60 s too.</summary>
        public static float fixedDeltaTime { get { return Host.FrameSeconds; } }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        internal static ScreenOrientation s_orientation = ScreenOrientation.LandscapeLeft;
        /// <summary>
        /// The screen is fixed at 960 by 540 in this stub, while Unity reports the real display or
        /// window size.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 540; } }
        public static ScreenOrientation orientation { get { return s_orientation; } set { s_orientation = value; } }
    }

    public static class Application
    {
        /// <summary>Loads the registered scene of that name at the end of the frame.</summary>
        public static void LoadLevel(string name) { Host.s_pendingLevel = name ?? string.Empty; }
        public static string loadedLevelName { get { return Host.s_levelName; } }
    }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o;
            if (path == null || !Host.s_resources.TryGetValue(path, out o) || Object.IsNull(o)) return null;
            if (systemTypeInstance != null && !systemTypeInstance.IsInstanceOfType(o)) return null;
            return o;
        }

        public static Object GetBuiltinResource(Type type, string path)
        {
            if (type == typeof(Font) && path == "Arial.ttf")
            {
                if (Object.IsNull(Host.s_arial)) Host.s_arial = Font.CreateBlank("Arial");
                return Host.s_arial;
            }
            return null;
        }
    }
}

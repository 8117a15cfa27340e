// A plain stand-in for the game engine (nothing is drawn): the host API and the frame loop (for the player and the tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Drives the stand-in: scenes, resources, frames, input and the log of exceptions thrown by scripts.
    /// Frame order: time; input; Start; physics step and contacts; WaitForFixedUpdate routines; Update;
    /// null / WaitForSeconds routines; UI drag and click; destroys due; a pending LoadLevel.
    /// </summary>
    public static class Host
    {
        internal const float FrameSeconds = 1f / 60f;

        static List<GameObject> s_objects = new List<GameObject>();
        static List<MonoBehaviour> s_scripts = new List<MonoBehaviour>();
        static List<Routine> s_routines = new List<Routine>();
        static List<KeyValuePair<Object, double>> s_destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> s_resources = new Dictionary<string, Object>();
        internal static string s_pendingLevel;
        internal static string s_levelName = string.Empty;
        internal static Font s_arial;
        static readonly List<Exception> s_exceptions = new List<Exception>();
        static long s_frame;
        static long s_stamp;
        static bool s_pressed, s_wasPressed;
        static Button s_pressedButton;
        static ScrollRect s_pressedScroll;

        // ================= host API =================

        /// <summary>Forgets all objects, scenes, resources, input and the log; game time 0.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects) MarkDestroyed(go);
            foreach (Object o in s_resources.Values) if (o is GameObject) MarkTreeDestroyed((GameObject)o);
            s_objects = new List<GameObject>();
            s_scripts = new List<MonoBehaviour>();
            s_routines = new List<Routine>();
            s_destroys = new List<KeyValuePair<Object, double>>();
            s_scenes.Clear();
            s_resources.Clear();
            s_pendingLevel = null;
            s_levelName = string.Empty;
            s_arial = null;
            s_exceptions.Clear();
            s_frame = 0;
            s_stamp = 0;
            s_pressed = s_wasPressed = false;
            s_pressedButton = null;
            s_pressedScroll = null;
            Input.s_mouse = Vector3.zero;
            Input.s_held = Input.s_down = Input.s_up = false;
            Input.s_touches = new Touch[0];
            Screen.s_orientation = ScreenOrientation.LandscapeLeft;
            Random.Rng = new System.Random(12345);
            Physics.ResetState();
        }

        public static void RegisterScene(string name, Action build)
        {
            if (name == null) throw new ArgumentNullException("name");
            s_scenes[name] = build;
        }

        /// <summary>Registers an object Resources.Load returns; a GameObject leaves the scene and becomes a prefab.</summary>
        public static void RegisterResource(string path, Object obj)
        {
            if (path == null) throw new ArgumentNullException("path");
            GameObject go = obj as GameObject;
            if (!ReferenceEquals(go, null)) MakeAsset(go);
            s_resources[path] = obj;
        }

        /// <summary>At once: destroys every object, runs the scene's builder, sets loadedLevelName.</summary>
        public static void LoadScene(string name)
        {
            Action build;
            if (name == null || !s_scenes.TryGetValue(name, out build))
                throw new ArgumentException("No scene registered under the name '" + name + "'.");
            foreach (GameObject go in s_objects) if (!go.m_asset) MarkDestroyed(go);
            s_objects = new List<GameObject>();
            s_scripts = new List<MonoBehaviour>();
            s_routines = new List<Routine>();
            s_destroys = new List<KeyValuePair<Object, double>>();
            s_pendingLevel = null;
            s_pressedButton = null;
            s_pressedScroll = null;
            Physics.ResetState();
            s_levelName = name;
            if (build != null) build();
        }

        /// <summary>Runs one frame (1/60 s).</summary>
        public static void Frame()
        {
            // time
            s_frame++;
            // input
            Input.s_down = s_pressed && !s_wasPressed;
            Input.s_up = !s_pressed && s_wasPressed;
            Input.s_held = s_pressed;
            s_wasPressed = s_pressed;
            // Start
            s_stamp++;
            foreach (MonoBehaviour mb in s_scripts.ToArray())
            {
                if (mb.m_started || !Runs(mb)) continue;
                mb.m_started = true;
                CallMessage(mb, "Start", null);
            }
            // physics step, contacts, then routines waiting for it
            s_stamp++;
            // This stub runs exactly one physics step per frame, while Unity runs as many fixed
            // steps as the elapsed time needs, which can be none or several.
            Physics.Step(FrameSeconds);
            long fixedMark = ++s_stamp;
            foreach (Routine r in s_routines.ToArray())
                if (!r.done && r.wait == Wait.Fixed && r.stamp < fixedMark) Resume(r);
            // Update
            long updateMark = ++s_stamp;
            // Of the usual script messages, this loop sends only Start and Update; it sends no
            // Awake, OnEnable, FixedUpdate or LateUpdate, all of which Unity sends.
            foreach (MonoBehaviour mb in s_scripts.ToArray())
                if (mb.m_started && Runs(mb)) CallMessage(mb, "Update", null);
            // routines waiting on null, seconds, or another routine
            s_stamp++;
            double now = Time;
            foreach (Routine r in s_routines.ToArray())
            {
                if (r.done || r.stamp >= updateMark) continue;
                if (r.wait == Wait.Frame || (r.wait == Wait.Seconds && now + 1e-6 >= r.until)
                    || (r.wait == Wait.Routine && (r.waitOn == null || r.waitOn.done)))
                    Resume(r);
            }
            s_stamp++;
            // UI click; a press in a scroll rect that drags its content is no click
            if (Input.s_down)
            {
                s_pressedButton = ButtonAt(Input.s_mouse);
                s_pressedScroll = ScrollRectAt(Input.s_mouse);
                if (s_pressedScroll != null) s_pressedScroll.Press(Input.s_mouse);
            }
            if (Input.s_held && s_pressedScroll != null) s_pressedScroll.Drag(Input.s_mouse);
            if (Input.s_up)
            {
                Button b = s_pressedButton;
                bool dragged = s_pressedScroll != null && s_pressedScroll.m_dragging;
                s_pressedButton = null;
                s_pressedScroll = null;
                if (b != null && !dragged && ReferenceEquals(ButtonAt(Input.s_mouse), b)) b.onClick.Invoke();
            }
            // end of frame
            EndOfFrame();
        }

        /// <summary>Runs frames until that much game time has passed (at least one).</summary>
        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Ceiling(seconds * 60.0 - 1e-4));
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>Mouse state for the following frames.</summary>
        public static void SetMouse(float x, float y, bool pressed)
        {
            Input.s_mouse = new Vector3(x, y, 0f);
            s_pressed = pressed;
        }

        /// <summary>Touches for the following frames, until set again.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.s_touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
        }

        /// <summary>Exceptions thrown by script messages, coroutines and listeners.</summary>
        public static List<Exception> Exceptions { get { return s_exceptions; } }

        /// <summary>Game time in seconds.</summary>
        public static float Time { get { return (float)(s_frame / 60.0); } }

        /// <summary>The state an Animator was last asked to play (null before any).</summary>
        public static string AnimatorState(Animator animator) { return animator.m_state; }

        /// <summary>Whether the object's point lies inside every mask above it, as it shows on screen.</summary>
        public static bool Unmasked(GameObject item) { return Button.Unmasked(item.transform, item.transform.position); }

        /// <summary>Every live scene object, active or not.</summary>
        public static List<GameObject> Objects { get { return LiveObjects(); } }

        // ================= internals =================

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            s_exceptions.Add(e);
            try { Console.Error.WriteLine("[engine] exception: " + e); } catch { }
        }

        internal static void RegisterObject(GameObject go) { s_objects.Add(go); }
        internal static void RegisterScript(MonoBehaviour mb) { s_scripts.Add(mb); }

        internal static bool s_dirty;

        /// <summary>A copy of the live scene objects, in creation order.</summary>
        internal static List<GameObject> LiveObjects() { return new List<GameObject>(LiveView()); }

        /// <summary>The live list itself, for read-only passes that create and destroy nothing.</summary>
        internal static List<GameObject> LiveView()
        {
            if (s_dirty) { s_objects.RemoveAll(o => o.m_destroyed || o.m_asset); s_dirty = false; }
            return s_objects;
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.m_enabled && mb.m_gameObject != null && !mb.m_gameObject.m_asset && mb.m_gameObject.activeInHierarchy;
        }

        static void MakeAsset(GameObject go)
        {
            go.m_asset = true;
            foreach (Component c in go.m_components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) { s_scripts.Remove(mb); StopRoutines(mb); }
            }
            s_objects.Remove(go);
            foreach (Transform t in go.transform.m_children) MakeAsset(t.m_gameObject);
        }

        // ---- messages ----
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        /// <summary>The most derived declaration of that message (private ones included), or null.</summary>
        static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found)) return found;
            found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    if (m.GetParameters().Length == argCount) { found = m; break; }
                }
            }
            s_methods[key] = found;
            return found;
        }

        static void CallMessage(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMessage(mb.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, arg == null ? null : new object[] { arg });
                IEnumerator routine = result as IEnumerator;
                if (routine != null) StartRoutine(mb, routine);
            }
            catch (Exception e) { LogException(e); }
        }

        /// <summary>Sends a contact message to every script on an active object.</summary>
        internal static void SendMessageTo(GameObject go, string name, object arg)
        {
            if (Object.IsNull(go) || !go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_destroyed) CallMessage(mb, name, arg);
            }
        }

        // ---- coroutines ----
        internal enum Wait { Frame, Fixed, Seconds, Routine }

        internal sealed class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public Wait wait;
            public double until;
            public long stamp;
            public bool done;
            public Routine waitOn;
        }

        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException("routine");
            if (mb.m_destroyed || mb.m_gameObject == null || !mb.m_gameObject.activeInHierarchy || mb.m_gameObject.m_asset)
            {
                try { Console.Error.WriteLine("[engine] coroutine not started: the object is inactive or destroyed."); } catch { }
                return null;
            }
            Routine r = new Routine { owner = mb };
            r.stack.Push(routine);
            s_routines.Add(r);
            Resume(r);
            return new Coroutine(r);
        }

        static void Resume(Routine r)
        {
            while (true)
            {
                if (r.done) return;
                if (r.stack.Count == 0) { Finish(r); return; }
                IEnumerator top = r.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(r); return; }
                if (r.done) return;
                if (!moved) { r.stack.Pop(); continue; }
                object cur = top.Current;
                IEnumerator nested = cur as IEnumerator;
                if (nested != null) { r.stack.Push(nested); continue; }
                r.stamp = s_stamp;
                r.waitOn = null;
                if (cur is WaitForFixedUpdate) r.wait = Wait.Fixed;
                else if (cur is WaitForSeconds) { r.wait = Wait.Seconds; r.until = s_frame / 60.0 + ((WaitForSeconds)cur).m_seconds; }
                else if (cur is Coroutine) { r.wait = Wait.Routine; r.waitOn = ((Coroutine)cur).m_routine; }
                else r.wait = Wait.Frame;
                return;
            }
        }

        static void Finish(Routine r)
        {
            r.done = true;
            s_routines.Remove(r);
        }

        internal static void StopRoutines(MonoBehaviour mb)
        {
            foreach (Routine r in s_routines.ToArray())
                if (ReferenceEquals(r.owner, mb)) Finish(r);
        }

        internal static void StopRoutinesInTree(GameObject go)
        {
            foreach (Component c in go.m_components)
                if (c is MonoBehaviour) StopRoutines((MonoBehaviour)c);
            foreach (Transform t in go.transform.m_children) StopRoutinesInTree(t.m_gameObject);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (Object.IsNull(obj)) return;
            s_destroys.Add(new KeyValuePair<Object, double>(obj, s_frame / 60.0 + Math.Max(0f, delay)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (!ReferenceEquals(go, null))
            {
                Transform p = go.transform.m_parent;
                if (p != null) p.m_children.Remove(go.transform);
                go.transform.m_parent = null;
                MarkTreeDestroyed(go);
                return;
            }
            Component c = obj as Component;
            if (!ReferenceEquals(c, null))
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c.m_gameObject != null) c.m_gameObject.m_components.Remove(c);
                c.m_destroyed = true;
                if (c is MonoBehaviour) { StopRoutines((MonoBehaviour)c); s_scripts.Remove((MonoBehaviour)c); }
                return;
            }
            obj.m_destroyed = true;
        }

        static void MarkTreeDestroyed(GameObject go)
        {
            foreach (Transform t in go.transform.m_children.ToArray()) MarkTreeDestroyed(t.m_gameObject);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.m_components)
            {
                c.m_destroyed = true;
                MonoBehaviour mb = c as MonoBehaviour;
                if (!ReferenceEquals(mb, null)) StopRoutines(mb);
            }
            go.m_destroyed = true;
            s_dirty = true;
        }

        static void EndOfFrame()
        {
            double now = s_frame / 60.0 + 1e-6;
            List<KeyValuePair<Object, double>> due = s_destroys.FindAll(d => d.Value <= now);
            s_destroys.RemoveAll(d => d.Value <= now);
            foreach (var d in due) DestroyNow(d.Key);
            s_scripts.RemoveAll(mb => mb.m_destroyed);
            s_objects.RemoveAll(o => o.m_destroyed);
            if (s_pendingLevel != null)
            {
                string level = s_pendingLevel;
                s_pendingLevel = null;
                if (s_scenes.ContainsKey(level)) LoadScene(level);
                else { try { Console.Error.WriteLine("[engine] Level '" + level + "' couldn't be loaded: no scene registered under that name."); } catch { } }
            }
        }

        // ---- UI ----
        /// <summary>The topmost (latest) active button whose screen rectangle holds the point.</summary>
        internal static Button ButtonAt(Vector3 point)
        {
            Button hit = null;
            foreach (GameObject go in LiveView())
            {
                Button b = go.GetComponent<Button>();
                if (b != null && b.Hit(point)) hit = b;
            }
            return hit;
        }

        /// <summary>The topmost (latest) active scroll rect whose screen rectangle holds the point.</summary>
        static ScrollRect ScrollRectAt(Vector3 point)
        {
            ScrollRect hit = null;
            foreach (GameObject go in LiveView())
            {
                ScrollRect s = go.GetComponent<ScrollRect>();
                RectTransform rt = go.transform as RectTransform;
                if (s != null && s.enabled && go.activeInHierarchy && rt != null && Button.Inside(rt, point)) hit = s;
            }
            return hit;
        }

        // ---- Instantiate ----
        internal static Object InstantiateObject(Object original, bool posed, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (ReferenceEquals(srcGo, null) && !ReferenceEquals(srcComp, null)) srcGo = srcComp.gameObject;
            if (ReferenceEquals(srcGo, null))
            {
                Object copy = original.CloneAsset();
                if (copy == null) throw new ArgumentException("This object cannot be instantiated: " + original.GetType().Name);
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> made = new List<Component>();
            GameObject clone = CloneTree(srcGo, map, made);
            clone.name = srcGo.name + "(Clone)";
            Transform st = srcGo.transform, ct = clone.transform;
            ct.m_localPosition = posed ? position : st.position;
            ct.m_localRotation = Quaternion.Normalize(posed ? rotation : st.rotation);
            ct.m_localScale = st.lossyScale;
            foreach (Component c in made) c.RemapReferences(map);
            if (!ReferenceEquals(srcComp, null))
            {
                Object o;
                return map.TryGetValue(srcComp, out o) ? o : null;
            }
            return clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> made)
        {
            GameObject go = new GameObject(src.name);
            RectTransform srcRt = src.transform as RectTransform;
            if (srcRt != null) ((RectTransform)go.AddComponent(typeof(RectTransform))).CopyGeometryFrom(srcRt);
            go.m_activeSelf = src.m_activeSelf;
            Transform st = src.transform, gt = go.transform;
            gt.m_localPosition = st.m_localPosition;
            gt.m_localRotation = st.m_localRotation;
            gt.m_localScale = st.m_localScale;
            map[src] = go;
            map[st] = gt;
            for (int i = 1; i < src.m_components.Count; i++)
            {
                Component sc = src.m_components[i];
                if (sc.m_destroyed) continue;
                Component cc = sc.CloneFor(go);
                if (cc == null) continue;
                go.Attach(cc);
                map[sc] = cc;
                made.Add(cc);
            }
            foreach (Transform child in st.m_children)
            {
                GameObject cgo = CloneTree(child.m_gameObject, map, made);
                cgo.transform.m_parent = gt;
                gt.m_children.Add(cgo.transform);
            }
            return go;
        }
    }
}

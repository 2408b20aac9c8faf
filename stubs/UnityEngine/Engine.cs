// Stand-in of the Unity engine: the host's frame loop and the scripts' life cycle. Awake and
// OnEnable run when a component is added to, or its object becomes, active in the hierarchy; Start
// before its first Update. Message methods are found by name in the class or its bases, whatever
// their access. An exception in a script is logged and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Game seconds a frame lasts at timeScale 1.</summary>
        public const float FrameTime = 0.02f;
        static int frameCount;

        internal static int generation;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
            public bool endOfFrame;
        }

        /// <summary>Unloads the scene (OnDisable on what is enabled) and starts a new one at time 0.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && go.activeInHierarchy) Deactivate(go);
            generation++;
            objects.Clear();
            destroyQueue.Clear();
            routines.Clear();
            frameCount = 0;
            Time.Reset();
            Input.Clear();
            GUILayout.clicked.Clear();
            Screen.Fill(Color.black);
            Debug.lines.Clear();
            Application.Reset();
            Random.Reset();
            CameraDevice.Reset();
        }

        /// <summary>One frame: Start the new, Update, coroutines, OnGUI, end-of-frame coroutines, destruction.</summary>
        public static void Frame()
        {
            frameCount++;
            // Each frame advances game time by exactly FrameTime, whereas Unity's deltaTime
            // follows the real time elapsed.
            Time.Advance(FrameTime);
            foreach (MonoBehaviour b in Running())
                if (!b.started)
                {
                    b.started = true;
                    IEnumerator routine = Run(b, "Start", null) as IEnumerator;
                    if (routine != null) StartCoroutine(b, routine);
                }
            // This loop calls Update only; FixedUpdate and LateUpdate, which Unity calls each
            // frame, are never called in this stub.
            foreach (MonoBehaviour b in Running()) if (b.started && b.enabled) Call(b, "Update", null);
            Resume(false);
            // This stub calls OnGUI once per frame; Unity calls it several times a frame, once per
            // GUI event such as layout, repaint and input.
            foreach (MonoBehaviour b in Running()) Call(b, "OnGUI", null);
            Resume(true);
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            Input.Clear();
            GUILayout.clicked.Clear();
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in ActiveComponents())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.enabled) list.Add(b);
            }
            return list;
        }

        internal static List<Component> ActiveComponents()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) list.AddRange(go.components);
            return list;
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (!c.alive) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake", null);
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && b.alive) Call(b, "OnEnable", null);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.enabled && b.awoken) Call(b, "OnDisable", null);
            }
        }

        static void DestroyNow(Object o)
        {
            if (!o.alive) return;
            GameObject go = o as GameObject;
            Component c = o as Component;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                if (go.transform.parent) go.transform.parent.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (c != null)
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.enabled && b.awoken && c.gameObject.activeInHierarchy) Call(b, "OnDisable", null);
                c.gameObject.components.Remove(c);
            }
            // Destruction here runs OnDisable but never OnDestroy, which Unity calls on each
            // component that is destroyed.
            o.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>Clones the object's hierarchy with copies of its components.</summary>
        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject clone = Clone(source, null);
            clone.name = source.name + "(Clone)";
            if (clone.activeInHierarchy) Activate(clone);
            if (original is GameObject) return clone;
            return clone.components[source.components.IndexOf((Component)original)];
        }

        static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.activeSelf = source.activeSelf;
            Transform from = source.transform, to = go.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (parent) { to.parentTransform = parent; parent.children.Add(to); }
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = c.Copy();
                copy.gameObject = go;
                copy.awoken = copy.started = false;
                go.components.Add(copy);
            }
            foreach (Transform child in from.children) Clone(child.gameObject, to);
            return go;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return;
            }
            Routine r = new Routine { owner = owner, body = body };
            if (Step(r)) routines.Add(r);
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        static bool Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                LogException(e);
                return false;
            }
            object wait = r.body.Current;
            r.frame = frameCount + 1;
            r.endOfFrame = wait is WaitForEndOfFrame;
            if (r.endOfFrame) r.frame = frameCount;
            // Only WaitForSeconds and WaitForEndOfFrame are told apart here; any other yielded
            // value, including another coroutine, waits one frame, unlike Unity, which waits for a
            // yielded coroutine to finish.
            r.until = wait is WaitForSeconds ? Time.now + ((WaitForSeconds)wait).seconds : 0;
            return true;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                if (r.endOfFrame != endOfFrame || frameCount < r.frame || Time.now + 1e-6 < r.until) continue;
                if (!Step(r)) routines.Remove(r);
            }
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo[] found;
            if (methods.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && list.Count == 0; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) list.Add(m);
            return methods[key] = list.ToArray();
        }

        /// <summary>Calls a message method; false when the object has none that takes the value.</summary>
        internal static bool Call(object target, string name, object value)
        {
            return Invoke(target, name, value, out object _);
        }

        internal static object Run(object target, string name, object value)
        {
            Invoke(target, name, value, out object result);
            return result;
        }

        static bool Invoke(object target, string name, object value, out object result)
        {
            result = null;
            MethodInfo chosen = null;
            foreach (MethodInfo m in Methods(target.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { chosen = m; break; }
                if (ps.Length == 0 && chosen == null) chosen = m;
            }
            if (chosen == null) return false;
            try
            {
                result = chosen.Invoke(target, chosen.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            return true;
        }

        static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

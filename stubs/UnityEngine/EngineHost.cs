// Stand-in for the Unity player loop: script messages by name (Awake, OnEnable, Start,
// FixedUpdate, Update, LateUpdate, OnPostRender, OnDisable, OnDestroy), coroutines, delayed
// Destroy, Instantiate's cloning, and the host calls that the example makes (frames, touches,
// layers, data folder, reset, quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Object> destroyQueue = new List<Object>();
        static List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static float fixedAccumulator;
        static List<KeyValuePair<Action, float>> pending = new List<KeyValuePair<Action, float>>();

        /// <summary>Folder of PlayerPrefs and saved games (Application.persistentDataPath).</summary>
        public static string DataPath = ".";

        public static int FrameCount { get; private set; }

        public static void NameLayer(int layer, string layerName) { LayerMask.names[layer] = layerName; }

        /// <summary>Runs an action at the first frame after delay seconds of real time, as services answer the main thread.</summary>
        public static void Later(Action action, float delay = 0f) { pending.Add(new KeyValuePair<Action, float>(action, Time.realtimeSinceStartup + delay)); }

        public static void Touch(int fingerId, float x, float y) { Input.Press(fingerId, new Vector2(x, y)); }
        public static void Lift(int fingerId) { Input.Release(fingerId); }

        /// <summary>Runs one frame of 1/60 s of real time.</summary>
        public static void Frame()
        {
            Input.BeginFrame();
            Time.BeginFrame(FrameTime);
            foreach (var answer in pending.ToArray())
                if (answer.Value < Time.realtimeSinceStartup)
                {
                    pending.Remove(answer);
                    answer.Key();
                }
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (Time.timeScale > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Call("FixedUpdate");
                Physics.Step();
                Time.inFixedStep = false;
                RunStarts();
            }
            Call("Update");
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components.ToArray()) c.EngineUpdate();
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.go.activeInHierarchy)
                    foreach (var co in mb.coroutines.ToArray())
                        if (!co.done && co.yieldFrame < FrameCount && Time.time >= co.resumeAt) Step(co);
            foreach (var pair in timedDestroys.ToArray())
                if (Time.time >= pair.Value)
                {
                    timedDestroys.Remove(pair);
                    destroyQueue.Add(pair.Key);
                }
            Call("LateUpdate");
            foreach (var go in objects.ToArray())
            {
                var camera = go.destroyed ? null : go.GetComponent<Camera>();
                if (camera != null && camera.enabled && go.activeInHierarchy) Send(go, "OnPostRender", null, true);
            }
            // Queued destroys happen here at the end of the frame, after OnPostRender; Unity
            // destroys them after the Update loop but before rendering, so an object destroyed
            // this frame still gets OnPostRender in this stub.
            foreach (var obj in destroyQueue.ToArray()) DestroyNow(obj);
            destroyQueue.Clear();
            FrameCount++;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
        }

        /// <summary>Application quit: every object is disabled and destroyed, PlayerPrefs saved.</summary>
        public static void Quit()
        {
            // No OnApplicationQuit is sent in this stub; Unity sends it to every script before
            // objects are disabled and destroyed.
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentValue == null) DestroyNow(go);
            PlayerPrefs.Save();
        }

        /// <summary>Forgets every object and all engine state, as a fresh start of the program.</summary>
        public static void Reset()
        {
            objects = new List<GameObject>();
            behaviours = new List<MonoBehaviour>();
            destroyQueue.Clear();
            timedDestroys.Clear();
            pending.Clear();
            Analytics.Analytics.Events.Clear();
            fixedAccumulator = 0f;
            FrameCount = 0;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            PlayerPrefs.Unload();
            Social.Active = new Social.DefaultPlatform();
        }

        static void RunStarts()
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.started || mb.destroyed || !mb.onEnableSent || !mb.go.activeInHierarchy) continue;
                mb.started = true;
                if (Invoke(mb, "Start", null) is IEnumerator routine) mb.StartCoroutine(routine);
            }
        }

        static void Call(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.onEnableSent && mb.go.activeInHierarchy) Invoke(mb, message, null);
        }

        /// <summary>Sends a message to the scripts of an object, as physics and rendering do.</summary>
        internal static void Send(GameObject go, string message, object argument, bool enabledOnly = false)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && (!enabledOnly || mb.enabled))
                    Invoke(mb, message, argument == null ? null : new[] { argument });
        }

        static object Invoke(MonoBehaviour mb, string message, object[] args)
        {
            var key = mb.GetType().FullName + "." + message;
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == (args == null ? 0 : args.Length));
                methods[key] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log("Exception in " + mb.GetType().Name + "." + message + ": " + e.InnerException);
                return null;
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Invoke(mb, "Awake", null);
            }
            if (mb.enabled && !mb.onEnableSent && !mb.destroyed && mb.go.activeInHierarchy)
            {
                mb.onEnableSent = true;
                Invoke(mb, "OnEnable", null);
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            if (!mb.onEnableSent) return;
            mb.onEnableSent = false;
            Invoke(mb, "OnDisable", null);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled) Wake(mb);
            else if (mb.onEnableSent)
            {
                mb.onEnableSent = false;
                Invoke(mb, "OnDisable", null);
            }
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
            {
                if (go.activeInHierarchy != active) return;
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (active) Wake(mb);
                    else Sleep(mb);
                }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && go.activeInHierarchy == active) ActivationChanged(child.gameObject, active);
        }

        internal static void Step(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                co.done = true;
                return;
            }
            co.yieldFrame = FrameCount;
            // Any yield other than WaitForSeconds, including a Coroutine returned by
            // StartCoroutine, waits just one frame here; Unity waits until that nested coroutine
            // finishes.
            co.resumeAt = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            if (t > 0f) timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component component)
            {
                if (component is MonoBehaviour mb)
                {
                    if (mb.go.activeInHierarchy) Sleep(mb);
                    if (mb.awoken) Invoke(mb, "OnDestroy", null);
                }
                component.go.components.Remove(component);
                component.destroyed = true;
                return;
            }
            if (!(obj is GameObject go))
            {
                obj.destroyed = true;
                return;
            }
            if (go.activeInHierarchy) ActivationChanged(go, false);
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true))
                if (mb.awoken) Invoke(mb, "OnDestroy", null);
            if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
            go.transform.parentValue = null;
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) behaviours.Remove(mb);
            }
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }
    }

    /// <summary>Instantiate: copies a hierarchy and its serialized fields, remapping references inside it.</summary>
    static class Cloner
    {
        internal static T Clone<T>(T original, Action<Transform> place) where T : Object
        {
            var source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CreateTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c) CopyFields(c, pair.Value, c.GetType(), map);
            if (place != null) place(root.transform);
            root.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject CreateTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.activeSelfValue = false;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components)
                if (!(c is Transform)) map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in source.transform.children)
            {
                var childCopy = CreateTree(child.gameObject, map);
                childCopy.transform.parentValue = copy.transform;
                copy.transform.children.Add(childCopy.transform);
                childCopy.activeSelfValue = child.gameObject.activeSelfValue;
            }
            return copy;
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Cloner).Assembly; }

        static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    if (!IsEngineType(t) && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Object) return map.TryGetValue(value, out var mapped) ? mapped : value;
            // Delegates are copied and rebound to the cloned target here; Unity does not serialize
            // delegate fields, so its clones keep the field's initial value instead.
            if (value is Delegate d)
                return d.Target != null && map.TryGetValue(d.Target, out var target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Dictionaries are copied here, though Unity does not serialize them; a Unity clone
            // gets the field's initial value.
            if (value is IDictionary dictionary)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dictionary) copy[entry.Key] = CopyValue(entry.Value, map);
                return copy;
            }
            if (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return copy;
            }
            return value;
        }
    }
}

// Stand-in for the engine's platform services: Time, Debug, PlayerPrefs (a file under the data
// folder), Application, Input touches, Screen, Resources, Social, JsonUtility and the inspector
// attributes. Written from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// Imitates engine services over plain .NET: one shared clock advanced per frame, prefs kept as
    /// a JSON file under the data folder, touches pressed in from outside, and JSON filled into
    /// fields by reflection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8f) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public static class Time
    {
        static float frameDelta;
        internal static bool inFixedStep;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }

        internal static void BeginFrame(float realDelta)
        {
            frameDelta = realDelta * timeScale;
            time += frameDelta;
            realtimeSinceStartup += realDelta;
        }

        internal static void Reset()
        {
            frameDelta = 0f;
            time = 0f;
            realtimeSinceStartup = 0f;
            timeScale = 1f;
            inFixedStep = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Keys and values in memory, written to PlayerPrefs.json in the data folder on Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string[]> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string[]>();
                return values;
            }
        }

        internal static void Unload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Values[key] = new[] { "int", value.ToString(CultureInfo.InvariantCulture) }; }
        public static void SetString(string key, string value) { Values[key] = new[] { "string", value }; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v[0] == "int" ? int.Parse(v[1], CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v[0] == "string" ? v[1] : defaultValue;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public enum SystemLanguage { English, French, German, Italian, Russian, Spanish, Ukrainian, Unknown }

    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, IPhonePlayer }

    public static class Application
    {
        public static string persistentDataPath { get { return EngineHost.DataPath; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Taken from the first word of the UI culture's English name, and this stub's enum
                // has far fewer languages than Unity's, so most languages give Unknown here where
                // Unity would name them.
                var name = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
                return Enum.TryParse(name, out SystemLanguage lang) ? lang : SystemLanguage.Unknown;
            }
        }

        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsLinux() ? RuntimePlatform.LinuxPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.WindowsPlayer; }
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed and writable in this stub, unlike Unity, where Screen.width and height are
        /// read-only and follow the real window.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    /// <summary>Fingers pressed by the host; phases follow frame by frame.</summary>
    public static class Input
    {
        class Finger { public Vector2 position, last; public bool began, lifted; }

        static SortedDictionary<int, Finger> fingers = new SortedDictionary<int, Finger>();
        static List<Touch> current = new List<Touch>();

        public static int touchCount { get { return current.Count; } }
        public static Touch[] touches { get { return current.ToArray(); } }
        public static Touch GetTouch(int index) { return current[index]; }
        /// <summary>
        /// GetAxis always gives 0 and GetButtonDown always false in this stub, unlike Unity, which
        /// reads the input manager's axes and buttons.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
        public static bool GetButtonDown(string buttonName) { return false; }

        internal static void Press(int id, Vector2 position)
        {
            if (fingers.TryGetValue(id, out var f) && !f.lifted) f.position = position;
            else fingers[id] = new Finger { position = position, last = position, began = true };
        }

        internal static void Release(int id)
        {
            if (fingers.TryGetValue(id, out var f)) f.lifted = true;
        }

        internal static void BeginFrame()
        {
            current.Clear();
            foreach (var pair in fingers.ToArray())
            {
                var f = pair.Value;
                var phase = f.began ? TouchPhase.Began : f.lifted ? TouchPhase.Ended : f.position == f.last ? TouchPhase.Stationary : TouchPhase.Moved;
                current.Add(new Touch { fingerId = pair.Key, position = f.position, phase = phase });
                f.began = false;
                f.last = f.position;
                if (phase == TouchPhase.Ended) fingers.Remove(pair.Key);
            }
        }

        internal static void Reset()
        {
            fingers.Clear();
            current.Clear();
        }
    }

    public struct LayerMask
    {
        internal static string[] names = new string[32];

        static LayerMask() { Reset(); }

        internal static void Reset()
        {
            // Only Default (0) and UI (5) are named in this stub, so NameToLayer gives -1 for
            // Unity's other built-in layers such as Water, which Unity maps to 4.
            names = new string[32];
            names[0] = "Default";
            names[5] = "UI";
        }

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
                if (NameToLayer(n) >= 0) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return EngineHost.objects.Where(go => !go.destroyed).SelectMany(go => go.components).OfType<T>().ToArray();
        }
    }

    public static class Social
    {
        /// <summary>The engine's own platform: its user is never authenticated.</summary>
        internal sealed class DefaultPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { callback(false); }
        }

        public static ISocialPlatform Active { get; set; } = new DefaultPlatform();
        public static ILocalUser localUser { get { return Active.localUser; } }
    }

    /// <summary>Sets the public and [SerializeField] fields of an object from JSON, as the engine does.</summary>
    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (var doc = JsonDocument.Parse(json))
                Fill(objectToOverwrite, doc.RootElement);
        }

        static void Fill(object target, JsonElement json)
        {
            for (var t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && json.TryGetProperty(f.Name, out var value))
                        f.SetValue(target, Read(f.FieldType, value));
        }

        static object Read(Type type, JsonElement json)
        {
            if (type == typeof(string)) return json.GetString();
            if (type == typeof(bool)) return json.GetBoolean();
            if (type.IsEnum) return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt32());
            if (type.IsPrimitive) return Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(type)) return null;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in json.EnumerateArray()) list.Add(Read(type.GetGenericArguments()[0], item));
                return list;
            }
            var obj = Activator.CreateInstance(type, true);
            Fill(obj, json);
            return obj;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

// Stand-in for the Unity engine (not the engine): time, input, application, JSON, logging and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)EngineLoop.time; } }
        /// <summary>
        /// Here deltaTime is always 0.02 times timeScale, unlike Unity, where it is the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime { get { return EngineLoop.deltaTime; } }
        /// <summary>
        /// Fixed at 0.02 with no setter, unlike Unity, where fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1;
        public static float realtimeSinceStartup { get { return (float)EngineLoop.realtime; } }
    }

    /// <summary>The host sets each frame's axes and buttons; a button is "down" or "up" on one frame only.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>Host side: holds an axis; an axis off zero also holds the button of its name.</summary>
        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
            SetButton(name, value != 0);
        }

        /// <summary>Host side: holds or lets go of a button or key.</summary>
        public static void SetButton(string name, bool pressed)
        {
            if (pressed && held.Add(name)) down.Add(name);
            if (!pressed && held.Remove(name)) up.Add(name);
        }

        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Clear() { axes.Clear(); held.Clear(); EndFrame(); }

        /// <summary>
        /// Returns the held value with no smoothing, so GetAxis and GetAxisRaw always agree here,
        /// unlike Unity, whose GetAxis can smooth keyboard input over several frames.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }
        public static bool GetKey(string name) { return held.Contains(name); }
        public static bool GetKeyDown(string name) { return down.Contains(name); }
        public static bool GetKey(KeyCode key) { return GetKey(KeyName(key)); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(KeyName(key)); }
        static string KeyName(KeyCode key) { return key == KeyCode.UpArrow ? "up" : key == KeyCode.DownArrow ? "down" : key.ToString().ToLowerInvariant(); }
    }

    public static class Application
    {
        static string persistentPath;

        /// <summary>Set by the host; by default a folder under the user's home. The folder is made when it is set.</summary>
        public static string persistentDataPath
        {
            get { return persistentPath ?? (persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "platformer")); }
            // Unity's persistentDataPath is read-only; this stub lets the host set it.
            set { persistentPath = value; Directory.CreateDirectory(value); }
        }

        /// <summary>Host side: set once Quit was called; the host's loop ends then.</summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit()
        {
            foreach (GameObject go in EngineLoop.objects.ToArray())
                go.SendMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
            quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        /// <summary>
        /// Draws nothing here, whereas Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    /// <summary>Public and [SerializeField] fields, handed on to System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized || f.IsInitOnly) continue;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = f.GetValue;
                    p.Set = f.SetValue;
                    info.Properties.Add(p);
                }
        }

        public static string ToJson(object obj) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options); }

        public static T FromJson<T>(string json)
        {
            return string.IsNullOrWhiteSpace(json) ? default(T) : JsonSerializer.Deserialize<T>(json, options);
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public abstract class PropertyAttribute : Attribute { }
    public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute(int minLines, int maxLines) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}

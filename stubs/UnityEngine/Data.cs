// Stand-in for the Unity engine (UnityEngine): the application, saved data, logging, time, screen
// and input. The stand-in plays an Android phone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitRequested { get; private set; }

        /// <summary>The folder named by the PERSISTENT_DATA_PATH environment variable.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                // When the variable is unset or empty, a fixed folder under the user's local
                // application data is used and created if missing. Unity chooses a per-app folder
                // by itself.
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ar-gallery");
                Directory.CreateDirectory(path);
                return Path.GetFullPath(path);
            }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static void OpenURL(string url)
        {
            // Nothing is opened: the URL is only printed and kept in openedURLs, where Unity would
            // hand it to the system browser.
            Console.WriteLine("[OpenURL] " + url);
            openedURLs.Add(url);
        }

        public static void Quit()
        {
            Console.WriteLine("[Quit]");
            // Only a flag is raised, and Engine.RunSeconds stops on it. Unity's player would exit
            // here.
            quitRequested = true;
        }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

        internal static void Reset() { openedURLs.Clear(); quitRequested = false; }
    }

    /// <summary>Kept in PlayerPrefs.json in the data folder and written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> prefs;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                return prefs;
            }
        }

        internal static void Reload() { prefs = null; }

        public static string GetString(string key)
        {
            return Prefs.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : string.Empty;
        }

        public static int GetInt(string key)
        {
            return Prefs.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : 0;
        }

        public static void SetString(string key, string value) { Set(key, JsonSerializer.SerializeToElement(value)); }
        public static void SetInt(string key, int value) { Set(key, JsonSerializer.SerializeToElement(value)); }

        static void Set(string key, JsonElement value)
        {
            Prefs[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }
    }

    /// <summary>Writes and reads public and [SerializeField] fields of the types Unity serializes.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return Write(obj).ToJsonString(); }

        public static T FromJson<T>(string json) { return (T)Read(JsonNode.Parse(json), typeof(T)); }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            return t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => Engine.IsSerialized(f) && Supported(f.FieldType));
        }

        static bool Supported(Type t)
        {
            if (t.IsArray) return Supported(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Supported(t.GetGenericArguments()[0]);
            // Structs are not accepted, because a [Serializable] type must also be a class. So
            // fields such as Vector3 or Color are left out of the JSON, though Unity's JsonUtility
            // writes them as objects of their components.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsDefined(typeof(SerializableAttribute), false) && t.IsClass;
        }

        static JsonNode Write(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case Enum e: return JsonValue.Create(Convert.ToInt32(e));
                case IList list:
                    JsonArray array = new JsonArray();
                    foreach (object item in list) array.Add(Write(item));
                    return array;
            }
            if (value.GetType().IsPrimitive) return JsonValue.Create(Convert.ToInt64(value));
            JsonObject obj = new JsonObject();
            foreach (FieldInfo f in Fields(value.GetType())) obj[f.Name] = Write(f.GetValue(value));
            return obj;
        }

        static object Read(JsonNode node, Type t)
        {
            if (node == null) return t == typeof(string) ? string.Empty : null;
            if (t == typeof(string)) return node.GetValue<string>();
            if (t.IsEnum) return Enum.ToObject(t, node.GetValue<int>());
            if (t.IsPrimitive) return Convert.ChangeType(node.GetValue<JsonElement>().GetDouble(), t);
            if (t.IsArray || t.IsGenericType)
            {
                Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                List<object> items = node.AsArray().Select(n => Read(n, element)).ToList();
                if (!t.IsArray)
                {
                    IList list = (IList)Activator.CreateInstance(t);
                    foreach (object item in items) list.Add(item);
                    return list;
                }
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            object obj = Activator.CreateInstance(t, true);
            JsonObject json = node.AsObject();
            foreach (FieldInfo f in Fields(t))
                if (json.ContainsKey(f.Name)) f.SetValue(obj, Read(json[f.Name], f.FieldType));
            return obj;
        }
    }

    /// <summary>Prints to the console and keeps every message for the host.</summary>
    public static class Debug
    {
        public static readonly List<string> messages = new List<string>();

        public static void Log(object message) { Write("", message); }
        public static void LogError(object message) { Write("ERROR: ", message); }
        public static void LogException(Exception exception) { Write("EXCEPTION: ", exception); }

        static void Write(string prefix, object message)
        {
            string line = prefix + (message == null ? "Null" : message.ToString());
            messages.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance() { frameCount++; time = frameCount * deltaTime; }
        internal static void Reset() { frameCount = 0; time = 0; }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    /// <summary>A 1080x1920 portrait phone until the host sets another size.</summary>
    public static class Screen
    {
        static ScreenOrientation requested = ScreenOrientation.AutoRotation;
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>Set to AutoRotation, it reports Portrait or LandscapeLeft from the size.</summary>
        public static ScreenOrientation orientation
        {
            get { return requested != ScreenOrientation.AutoRotation ? requested : height >= width ? ScreenOrientation.Portrait : ScreenOrientation.LandscapeLeft; }
            set { requested = value; }
        }

        internal static void Reset() { SetResolution(1080, 1920, true); requested = ScreenOrientation.AutoRotation; }
    }

    public enum KeyCode { None, Return, Escape, Space }

    /// <summary>The host sets a key or a touch, which lasts one frame.</summary>
    public static class Input
    {
        static KeyCode keyDown;
        static bool touched;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && touched; }
        /// <summary>
        /// Only one key is held per frame, so a second PressKey before the frame ends replaces the
        /// first. Unity reports every key pressed in that frame.
        /// </summary>
        public static void PressKey(KeyCode key) { keyDown = key; }

        public static void Touch(Vector3 position)
        {
            touched = true;
            mousePosition = position;
        }

        internal static void Clear() { keyDown = KeyCode.None; touched = false; }
    }
}

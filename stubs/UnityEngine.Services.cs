// Stand-in for Unity's services to scripts: PlayerPrefs (kept in a file in persistentDataPath),
// Resources (blank placeholder assets: the game's art and sounds are missing), JsonUtility,
// Application, scene loading, and the plain components the scripts drive (audio, animation,
// particles, bodies, sprites), which only remember what they were told.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, whatever the machine, whereas Unity reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>The folder that holds StreamingAssets/: the start program's own folder.</summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        /// <summary>The save folder: GAME_DATA_DIR, or .program_save in the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("GAME_DATA_DIR")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".program_save");
            }
        }
        public static void Quit() { Engine.Quit(); }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string file;
        static bool dirty;

        static Store Data
        {
            get
            {
                // Changing GAME_DATA_DIR makes this reread the new folder's file and drop unsaved
                // changes; Unity's persistentDataPath stays fixed while running.
                if (store == null || file != Path.Combine(Application.persistentDataPath, "playerprefs.json")) Reload();
                return store;
            }
        }

        /// <summary>Reads the file of the current save folder again.</summary>
        internal static void Reload()
        {
            file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
            store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
            dirty = false;
        }

        public static void Save()
        {
            if (!dirty || store == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(store));
            dirty = false;
        }

        static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
            dirty = true;
        }

        public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
        public static void DeleteKey(string key) { Remove(key); }

        public static void DeleteAll()
        {
            store = new Store();
            dirty = true;
        }

        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions plain = new JsonSerializerOptions { IncludeFields = true };
        static readonly JsonSerializerOptions pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        public static string ToJson(object obj) { return ToJson(obj, false); }
        /// <summary>
        /// System.Text.Json also writes public properties and skips private [SerializeField]
        /// fields, whereas Unity's JsonUtility writes only public and [SerializeField] fields.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) { return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : plain); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, plain); }
    }

    /// <summary>
    /// Load never gives null here, even for a path with no asset, unlike Unity, which returns null.
    /// </summary>
    public static class Resources
    {
        /// <summary>A blank placeholder named after the path.</summary>
        public static T Load<T>(string path) where T : Object, new() { return new T { name = path }; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }
    public class Texture2D : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public int play_count { get; private set; }
        public void Play() { play_count++; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public string last_trigger { get; private set; }
        public void SetTrigger(string name) { last_trigger = name; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor { get; set; }
        public int maxParticles { get; set; }
        public int play_count { get; private set; }
        public void Play() { play_count++; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public Vector3 force { get; private set; }
        public void AddForce(Vector3 f) { force += f; }
    }

    public class Rigidbody2D : Component { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public class WWW
    {
        public WWW(string url) { bytes = File.ReadAllBytes(url); }
        public bool isDone { get { return true; } }
        public byte[] bytes { get; private set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Switches at the end of the current frame.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }

        /// <summary>Loads in the background; the switch waits for allowSceneActivation.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            Engine.pending_async = op;
            return op;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }

    public class Button : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public int pointerId { get; set; }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

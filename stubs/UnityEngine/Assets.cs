// Stand-in for the Unity engine's assets and storage (Sprite, Texture, AudioClip, TextAsset,
// Resources, AssetBundle, PlayerPrefs, JsonUtility, WWW, WWWForm): written from what the game
// calls, members the game calls only. Art and sound are blank placeholders that carry a name;
// Resources reads `Assets/Resources`, PlayerPrefs keeps a file under persistentDataPath, JsonUtility
// hands on to System.Text.Json, WWW does HTTP through HttpClient and file:// through the file system.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's assets, storage, JSON and web calls using local files and HTTP.
    /// PlayerPrefs reads its JSON file once and keeps it until Reload. Every set or DeleteAll
    /// rewrites the whole file at once, unlike Unity, which writes on Save or quit.
    /// </summary>
    public class Sprite : Object { }
    public class Texture : Object
    {
        /// <summary>
        /// Both sizes are always 100, unlike Unity, where a texture reports its real size in
        /// pixels.
        /// </summary>
        public int width => 100;
        public int height => 100;
    }
    public class AudioClip : Object { }
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        /// <summary>
        /// Both do nothing here, while Unity changes the named texture's scale and offset on the
        /// material.
        /// </summary>
        public void SetTextureScale(string name, Vector2 value) { }
        public void SetTextureOffset(string name, Vector2 value) { }
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] data) { bytes = data; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
    }

    public static class Resources
    {
        static string Root => Path.Combine(Application.dataPath, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>
        /// A text file (any extension) is a TextAsset; `.asset` is a ScriptableObject's saved fields
        /// in JSON; a prefab is a blank object named after it; what is missing is null.
        /// </summary>
        static Object Load(string path, Type type)
        {
            string name = Path.GetFileName(path);
            // Any prefab path gives a fresh blank object, even when no file exists, unlike Unity,
            // which gives null for a missing asset.
            if (type == typeof(GameObject))
                return new GameObject(name, true);
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string file = null;
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir, name + ".*"))
                    if (Path.GetFileNameWithoutExtension(f) == name) { file = f; break; }
            if (file == null && File.Exists(Path.Combine(Root, path))) file = Path.Combine(Root, path);
            if (file == null) return null;
            Object loaded;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                loaded = (Object)JsonUtility.FromJson(File.ReadAllText(file), type);
            else if (type == typeof(Object) || type == typeof(TextAsset))
                loaded = new TextAsset(File.ReadAllBytes(file));
            else
                loaded = (Object)Activator.CreateInstance(type, true);
            loaded.name = name;
            return loaded;
        }
    }

    /// <summary>A bundle here is the downloaded file itself.</summary>
    public class AssetBundle : Object
    {
        internal byte[] data;
        public static AssetBundle LoadFromFile(string path) =>
            File.Exists(path) ? new AssetBundle { data = File.ReadAllBytes(path), name = Path.GetFileName(path) } : null;
        /// <summary>A TextAsset gives the file's text; other assets are blank and named.</summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            // Any name gives an object, unlike Unity, which gives null for a name the bundle does
            // not hold.
            Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset(data) : typeof(T) == typeof(GameObject) ? new GameObject(name, true) : (Object)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            return (T)asset;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        internal static void Reload() { values = null; }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll()
        {
            Values.Clear();
            File.WriteAllText(FilePath, "{}");
        }
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static string GetString(string key) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : "";
        public static int GetInt(string key) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : 0;
        public static float GetFloat(string key) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : 0f;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json with IncludeFields writes public fields and public properties and skips
        /// private [SerializeField] fields, unlike Unity, which writes public and [SerializeField]
        /// fields and no properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) => JsonSerializer.Deserialize(json, type, options);
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    /// <summary>
    /// Completes when made: the host's frames are not real time, so the request is waited for here.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            try
            {
                if (url.StartsWith("file://"))
                    bytes = File.ReadAllBytes(url.Substring("file://".Length));
                else if (!url.Contains("://"))
                    bytes = File.ReadAllBytes(url);
                else
                {
                    HttpResponseMessage response = form == null
                        ? http.GetAsync(url).GetAwaiter().GetResult()
                        : http.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is IOException || e is TaskCanceledException || e is UriFormatException)
            {
                error = e.Message;
                bytes = new byte[0];
            }
        }

        public byte[] bytes { get; }
        public string text => Encoding.UTF8.GetString(bytes);
        public string error { get; }
        public bool isDone => true;
        public float progress => 1f;
        public int size => bytes.Length;
        public AssetBundle assetBundle => error == null ? new AssetBundle { data = bytes } : null;
        public override bool keepWaiting => false;
        public void Dispose() { }
    }
}

// Stand-in for Unity's Resources, TextAsset and AudioClip: assets read from "<output>/Resources/<path>" (.txt, .png, .wav)
// and prefabs built by the host's EngineHost.RegisterPrefab builders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> s_PrefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> s_Files = new Dictionary<string, Object>();

        internal static void RegisterPrefab(string path, Func<GameObject> build)
        {
            s_PrefabBuilders[path] = build;
            s_Prefabs.Remove(path);
        }

        internal static void ClearFileCache() { s_Files.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        // The first asset at the path whose type fits: prefab, text (.txt), texture or sprite (.png), audio clip (.wav).
        public static Object Load(string path, Type systemTypeInstance)
        {
            Func<GameObject> build;
            if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && s_PrefabBuilders.TryGetValue(path, out build))
            {
                GameObject prefab;
                if (!s_Prefabs.TryGetValue(path, out prefab) || prefab == null)
                    s_Prefabs[path] = prefab = Runtime.BuildAsset(build);
                return prefab;
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                // Only a .txt file becomes a TextAsset here, whereas Unity also loads files such
                // as .bytes, .json, .xml and .csv as text assets.
                var a = File(path, ".txt", "text", bytes => new TextAsset(bytes));
                if (a != null) return a;
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
            {
                // Only .png files are read, whereas Unity also imports other image formats, such
                // as .jpg, as textures.
                var a = File(path, ".png", "texture", bytes => Texture2D.DecodePng(bytes));
                if (a != null) return a;
            }
            if (systemTypeInstance == typeof(Sprite))
            {
                var tex = (Texture2D)Load(path, typeof(Texture2D));
                if (tex != null)
                    return File(path, ".png", "sprite", bytes =>
                        Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)));
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(AudioClip)))
            {
                // Only .wav files are read, whereas Unity also imports formats such as .ogg and
                // .mp3 as audio clips.
                var a = File(path, ".wav", "audio", bytes => AudioClip.FromWav(bytes));
                if (a != null) return a;
            }
            return null;
        }

        static Object File(string path, string extension, string kind, Func<byte[], Object> make)
        {
            Object asset;
            string key = kind + ":" + path;
            if (s_Files.TryGetValue(key, out asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
            if (!System.IO.File.Exists(file)) return null;
            asset = make(System.IO.File.ReadAllBytes(file));
            if (asset == null) return null;
            asset.name = Path.GetFileName(path);
            s_Files[key] = asset;
            return asset;
        }

        /// <summary>
        /// Nothing is unloaded and the returned operation is already done, whereas Unity frees
        /// assets that are no longer referenced and finishes later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    // Work that the stand-in always finishes at once.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes { get { return m_Bytes; } }
        public string text
        {
            get
            {
                using (var r = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true)) return r.ReadToEnd();
            }
        }
        public override string ToString() { return text; }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }

        /// <summary>
        /// Only length is kept, whereas Unity's AudioClip also exposes samples, channels and
        /// frequency.
        /// </summary>
        public float length { get; private set; }

        // RIFF/WAVE: the "fmt " chunk gives channels, rate and sample size, the "data" chunk the sample bytes.
        internal static AudioClip FromWav(byte[] b)
        {
            if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return null;
            int channels = 0, rate = 0, bits = 0, dataSize = -1;
            for (int p = 12; p + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, p, 4);
                int size = BitConverter.ToInt32(b, p + 4);
                if (id == "fmt " && p + 24 <= b.Length)
                {
                    channels = BitConverter.ToInt16(b, p + 10);
                    rate = BitConverter.ToInt32(b, p + 12);
                    bits = BitConverter.ToInt16(b, p + 22);
                }
                else if (id == "data") dataSize = Math.Min(size, b.Length - p - 8);
                p += 8 + size + (size & 1);
            }
            if (channels <= 0 || rate <= 0 || bits <= 0 || dataSize < 0) return null;
            int frames = dataSize / (channels * ((bits + 7) / 8));
            return new AudioClip { length = (float)frames / rate };
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): assets (TextAsset, AudioClip, Sprite, Texture2D, Material) and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine;

public class TextAsset : Object
{
    public byte[] bytes { get; internal set; }
    public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
}

public class AudioClip : Object
{
    public float length { get; internal set; }

    // Length from the RIFF header: data size / byte rate of the "fmt " chunk.
    internal static AudioClip FromWav(string file)
    {
        AudioClip c = new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
        byte[] b = File.ReadAllBytes(file);
        int byteRate = 0;
        for (int i = 12, n; i + 8 <= b.Length; i += 8 + n + (n & 1))
        {
            string id = Encoding.ASCII.GetString(b, i, 4);
            n = BitConverter.ToInt32(b, i + 4);
            if (id == "fmt ") byteRate = BitConverter.ToInt32(b, i + 16);
            else if (id == "data" && byteRate > 0) { c.length = (float)Math.Min(n, b.Length - i - 8) / byteRate; break; }
        }
        return c;
    }
}

public class Texture2D : Object
{
    public int width { get; }
    public int height { get; }
    public Texture2D(int width, int height) { this.width = width; this.height = height; }

    internal static Texture2D FromPng(string file)
    {
        byte[] b = File.ReadAllBytes(file);
        bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
        return new Texture2D(png ? Be(b, 16) : 1, png ? Be(b, 20) : 1) { name = Path.GetFileNameWithoutExtension(file) };
    }
    static int Be(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
}

public class Sprite : Object
{
    public Texture2D texture { get; private set; }
    public Rect rect { get; private set; }
    /// <summary>
    /// The pivot argument is dropped, and this Sprite keeps only its texture, rect and name;
    /// Unity's Sprite.Create stores the pivot on the sprite.
    /// </summary>
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture.name };
}

public class Material : Object { }

public static class Resources
{
    internal static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
    static Dictionary<string, List<string>> s_files;

    static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
    static string Key(string path) => path.Replace('\\', '/').Trim('/').ToLowerInvariant();

    static Dictionary<string, List<string>> Files()
    {
        if (s_files != null) return s_files;
        s_files = new Dictionary<string, List<string>>();
        if (Directory.Exists(Root))
            foreach (string f in Directory.GetFiles(Root, "*", SearchOption.AllDirectories))
            {
                string rel = Path.GetRelativePath(Root, f);
                string k = Key(Path.ChangeExtension(rel, null));
                if (!s_files.ContainsKey(k)) s_files[k] = new List<string>();
                s_files[k].Add(f);
            }
        return s_files;
    }

    static Object Asset(string file, Type type)
    {
        string ext = Path.GetExtension(file).ToLowerInvariant();
        string key = file + "|" + type.Name;
        if (s_cache.TryGetValue(key, out Object o)) return o;
        // Only .wav, .png and .json files become assets here, so any other file loads as null;
        // Unity also imports other formats, such as .txt files as TextAssets.
        if (ext == ".wav" && type.IsAssignableFrom(typeof(AudioClip))) o = AudioClip.FromWav(file);
        else if (ext == ".png")
        {
            if (type.IsAssignableFrom(typeof(Sprite)) && type != typeof(Object))
            {
                Texture2D t = (Texture2D)Asset(file, typeof(Texture2D));
                o = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
            }
            else if (type.IsAssignableFrom(typeof(Texture2D))) o = Texture2D.FromPng(file);
        }
        else if (ext == ".json" && type.IsAssignableFrom(typeof(TextAsset)))
            o = new TextAsset { bytes = File.ReadAllBytes(file), name = Path.GetFileNameWithoutExtension(file) };
        if (o != null) s_cache[key] = o;
        return o;
    }

    public static Object Load(string path) => Load(path, typeof(Object));
    public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
    public static Object Load(string path, Type systemTypeInstance)
    {
        if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && EngineLoop.s_prefabs.TryGetValue(Key(path), out GameObject go)) return go;
        if (Files().TryGetValue(Key(path), out List<string> files))
            foreach (string f in files)
            {
                Object o = Asset(f, systemTypeInstance);
                if (o != null) return o;
            }
        return null;
    }

    // Files only: the game loads no prefabs this way.
    public static T[] LoadAll<T>(string path) where T : Object
    {
        string k = Key(path), prefix = k.Length == 0 ? "" : k + "/";
        List<T> r = new List<T>();
        List<string> keys = new List<string>(Files().Keys);
        keys.Sort(StringComparer.Ordinal);
        foreach (string fk in keys)
            if (fk == k || fk.StartsWith(prefix))
                foreach (string f in s_files[fk])
                {
                    Object o = Asset(f, typeof(T));
                    if (o != null) r.Add((T)o);
                }
        return r.ToArray();
    }
}

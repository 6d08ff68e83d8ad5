// Stand-in for Unity's UnityEngine.Resources (engine not available here): text assets from src/Assets/Resources, prefabs from Engine.RegisterPrefab, blank placeholders for art and sound.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// A path is tried as a prefab, then as a text asset, then as a placeholder.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> s_placeholders = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                GameObject go = Engine.LoadPrefab(path);
                if (go != null) return go;
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in new[] { ".bytes", ".txt" })
                {
                    string file = Find(Path.Combine(Application.dataPath, "Resources"), path + ext);
                    if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
            // Sprites and audio clips never come back null for a missing asset as they would in
            // Unity; one blank object per path and type is made whether or not a file exists.
            if (type != typeof(Sprite) && type != typeof(AudioClip)) return null;
            if (!s_placeholders.TryGetValue((path, type), out Object o) || o == null)
                s_placeholders[(path, type)] = o = (Object)Activator.CreateInstance(type, true);
            o.name = Path.GetFileName(path);
            return o;
        }

        // Resource paths match whatever the letter case, as in Unity.
        static string Find(string dir, string path)
        {
            foreach (string part in path.Split('/'))
            {
                if (!Directory.Exists(dir)) return null;
                dir = Array.Find(Directory.GetFileSystemEntries(dir), e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return File.Exists(dir) ? dir : null;
        }

        public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = Load(path) };
    }
}

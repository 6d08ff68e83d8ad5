// Stand-in for Unity's asset classes: TextAsset, Texture, Texture2D, Sprite, AudioClip, Material, Shader, Font, AnimationClip (engine not available here); art and sound are blank.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }
        public byte[] bytes => m_bytes;
        public string text => Encoding.UTF8.GetString(m_bytes);
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; this.format = format; }
        // The stand-in renders no image: the screen read is blank, so the texture stays blank.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; } = new Texture2D(1, 1);
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
    }

    public class AudioClip : Object
    {
        public float length => 1f;
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) { shader = source.shader; name = source.name; m_props = new Dictionary<string, object>(source.m_props); }
        internal Material() { }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public bool HasProperty(string n) => m_props.ContainsKey(n);
        public void SetColor(string n, Color c) => m_props[n] = c;
        public Color GetColor(string n) => m_props.TryGetValue(n, out object v) ? (Color)v : Color.white;
        public void SetFloat(string n, float f) => m_props[n] = f;
        public float GetFloat(string n) => m_props.TryGetValue(n, out object v) ? (float)v : 0f;
        public void SetTexture(string n, Texture t) => m_props[n] = t;
        public Texture GetTexture(string n) => m_props.TryGetValue(n, out object v) ? (Texture)v : null;
    }

    public class Font : Object { }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
    }
}

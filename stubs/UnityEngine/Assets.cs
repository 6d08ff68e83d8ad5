// Stand-in for Unity's asset classes: TextAsset, Texture, Texture2D, Sprite, AudioClip, Material, and TextAnchor (engine not available here); art and sound are blank.
namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    // where a text or a banner is anchored; the game names it only for the banner's place
    public enum TextAnchor { LowerCenter = 7 }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }
        public byte[] bytes => m_bytes;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { }
        // The stand-in renders no image: the screen it reads is blank, so the texture stays blank and has nothing to upload.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        internal float length => 1f;
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        internal Material() { }
        internal Material(Material source) { name = source.name; color = source.color; }
    }
}

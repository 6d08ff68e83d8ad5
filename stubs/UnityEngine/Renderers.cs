// Stand-in for Unity's renderers, particles, audio and lights (engine not available here): nothing is drawn or heard, but their state and timing are kept.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_materials = { new Material() };
        [System.NonSerialized] bool m_instanced;
        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Material sharedMaterial { get => m_materials.Length > 0 ? m_materials[0] : null; set => m_materials = new[] { value }; }
        public Material[] sharedMaterials { get => (Material[])m_materials.Clone(); set => m_materials = (Material[])value.Clone(); }
        // As in Unity, material/materials give this renderer its own copies on first use.
        public Material material { get => materials.Length > 0 ? m_materials[0] : null; set { sharedMaterial = value; m_instanced = true; } }
        public Material[] materials
        {
            get
            {
                if (!m_instanced) { m_materials = System.Array.ConvertAll(m_materials, m => m == null ? null : new Material(m)); m_instanced = true; }
                return sharedMaterials;
            }
            set { sharedMaterials = value; m_instanced = true; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }

    public class ParticleSystem : Component
    {
        public float duration { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; private set; }
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public void Play() => Play(true);
        public void Play(bool withChildren) { isPlaying = true; time = 0f; if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>()) if (c != this) c.Play(false); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { isPlaying = false; if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>()) if (c != this) c.Stop(false); }
        public void Clear() => time = 0f;
        internal override void EngineUpdate()
        {
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (!loop && time >= duration) isPlaying = false;
        }
        [System.NonSerialized] bool m_active;
        internal override void Refresh(bool goActive)
        {
            if (goActive && !m_active && playOnAwake) Play(false);
            if (!goActive) isPlaying = false;
            m_active = goActive;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        [System.NonSerialized] bool m_playing;
        [System.NonSerialized] float m_oneShotLeft;
        public bool isPlaying => m_playing || m_oneShotLeft > 0f;
        public void Play() { if (clip != null && isActiveAndEnabled) { m_playing = true; time = 0f; } }
        public void Stop() { m_playing = false; m_oneShotLeft = 0f; time = 0f; }
        public void Pause() => m_playing = false;
        // One-shot sounds mix over the source's own clip and end by themselves.
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null && isActiveAndEnabled) m_oneShotLeft = Mathf.Max(m_oneShotLeft, c.length / pitch); }
        internal override void OnEngineEnable() { if (playOnAwake) Play(); }
        internal override void OnEngineDisable() => Stop();
        internal override void EngineUpdate()
        {
            m_oneShotLeft -= Time.deltaTime;
            if (!m_playing) return;
            time += Time.deltaTime * pitch;
            if (time >= clip.length) { if (loop) time -= clip.length; else { m_playing = false; time = 0f; } }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }
}

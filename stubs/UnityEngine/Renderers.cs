// Stand-in for Unity's renderers and AudioSource (engine not available here): nothing is drawn or heard, but materials and play time are kept.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_material = new Material();
        [System.NonSerialized] bool m_instanced;
        // As in Unity, material gives this renderer its own copy on first use.
        public Material material
        {
            get { if (!m_instanced) { m_material = new Material(m_material); m_instanced = true; } return m_material; }
            set { m_material = value; m_instanced = true; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class AudioSource : Behaviour
    {
        [System.NonSerialized] float m_time;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// A disabled source is ignored silently here; Unity also logs a warning.
        /// </summary>
        public void Play() { if (clip != null && isActiveAndEnabled) { isPlaying = true; m_time = 0f; } }
        public void Stop() => isPlaying = false;
        internal override void OnEngineDisable() => Stop();
        // Plays for its clip's length.
        internal override void EngineUpdate() { if (isPlaying && (m_time += Time.deltaTime) >= clip.length) Stop(); }
    }
}

// Stand-in for Unity's legacy Animation, AnimationState and WrapMode (engine not available here): blank clips of a nominal length that play out in time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float length => clip.length;
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float normalizedTime { get => time / length; set => time = value * length; }
        public float weight { get; set; } = 1f;
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_states = new List<AnimationState>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get { foreach (var s in m_states) if (s.enabled) return true; return false; } }

        // Any clip name has a blank clip: a state made on first use.
        public AnimationState this[string name]
        {
            get
            {
                foreach (var s in m_states) if (s.name == name) return s;
                var st = new AnimationState { name = name, clip = GetClipOrBlank(name) };
                m_states.Add(st);
                return st;
            }
        }
        AnimationClip GetClipOrBlank(string name) => clip != null && clip.name == name ? clip : new AnimationClip { name = name };
        public IEnumerator GetEnumerator() => m_states.ToArray().GetEnumerator();
        public AnimationClip GetClip(string name) => this[name].clip;
        public void AddClip(AnimationClip c, string newName)
        {
            m_states.RemoveAll(s => s.name == newName);
            m_states.Add(new AnimationState { name = newName, clip = c });
        }
        public int GetClipCount() => m_states.Count;

        public bool Play() => clip != null ? Play(clip.name) : m_states.Count > 0 && Play(m_states[0].name);
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        public bool Play(string animation, PlayMode mode)
        {
            if (!isActiveAndEnabled) return false;
            AnimationState st = this[animation];
            foreach (var s in m_states) if (s != st) { s.enabled = false; s.time = 0f; }
            st.enabled = true; st.time = 0f;
            return true;
        }
        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation, mode);
        public bool IsPlaying(string name) { foreach (var s in m_states) if (s.name == name) return s.enabled; return false; }
        public void Stop() { foreach (var s in m_states) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { foreach (var s in m_states) if (s.name == name) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (var s in m_states) s.time = 0f; }
        public void Rewind(string name) { foreach (var s in m_states) if (s.name == name) s.time = 0f; }

        internal override void OnEngineEnable() { if (playAutomatically && clip != null) Play(clip.name); }
        internal override void OnEngineDisable() => Stop();
        internal override void EngineUpdate()
        {
            foreach (var s in m_states)
            {
                if (!s.enabled) continue;
                s.time += Time.deltaTime * s.speed;
                WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : s.clip.wrapMode;
                if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) continue;
                if (s.speed >= 0f ? s.time >= s.length : s.time <= 0f) { s.enabled = false; s.time = 0f; }
            }
        }
    }
}

// Stand-in for Unity's legacy Animation, AnimationState and WrapMode (engine not available here): blank clips of a nominal 1 s that play out in time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2 }

    public sealed class AnimationState
    {
        internal string name;
        internal float length => 1f;
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        internal float m_time;
        internal bool m_playing;
    }

    public class Animation : Behaviour
    {
        readonly List<AnimationState> m_states = new List<AnimationState>();
        public bool isPlaying => m_states.Exists(s => s.m_playing);

        // Every clip name has a blank clip: its state is made on first use.
        public AnimationState this[string name]
        {
            get
            {
                AnimationState st = m_states.Find(s => s.name == name);
                if (st == null) m_states.Add(st = new AnimationState { name = name });
                return st;
            }
        }

        // The default clip is the first one the object has.
        public bool Play() => m_states.Count > 0 && Play(m_states[0].name);
        public bool Play(string animation)
        {
            if (!isActiveAndEnabled) return false;
            AnimationState st = this[animation];
            foreach (var s in m_states) { s.m_playing = s == st; s.m_time = 0f; }
            return true;
        }
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public bool IsPlaying(string name) => this[name].m_playing;

        internal override void OnEngineDisable() { foreach (var s in m_states) { s.m_playing = false; s.m_time = 0f; } }
        internal override void EngineUpdate()
        {
            foreach (var s in m_states)
            {
                if (!s.m_playing) continue;
                s.m_time += Time.deltaTime * s.speed;
                if (s.wrapMode != WrapMode.Loop && (s.speed >= 0f ? s.m_time >= s.length : s.m_time <= 0f))
                { s.m_playing = false; s.m_time = 0f; }
            }
        }
    }
}

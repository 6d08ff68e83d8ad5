// Stand-in for the uTools tween plug-in (uTools.uTweenScale, uTools.uTweenPosition).
using UnityEngine;
using UnityEngine.Events;

namespace uTools
{
    // Tweens from `from` to `to` over `duration` after `delay`, then fires onFinished once.
    public abstract class uTweener<T> : MonoBehaviour
    {
        public T from;
        public T to;
        public float delay = 0f;
        public float duration = 1f;
        public UnityEvent onFinished = new UnityEvent();

        float m_time;
        bool m_playing = true;

        protected abstract void Apply(float factor);

        // Back to the start, playing again.
        public void ResetPosition()
        {
            m_time = 0f;
            m_playing = true;
            Apply(0f);
        }

        protected void Update()
        {
            if (!m_playing) return;
            m_time += Time.deltaTime;
            if (m_time < delay) return;
            float factor = duration > 0f ? Mathf.Clamp01((m_time - delay) / duration) : 1f;
            Apply(factor);
            if (factor < 1f) return;
            m_playing = false;
            onFinished.Invoke();
        }
    }

    public class uTweenScale : uTweener<Vector3>
    {
        protected override void Apply(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
    }

    public class uTweenPosition : uTweener<Vector3>
    {
        protected override void Apply(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
    }
}

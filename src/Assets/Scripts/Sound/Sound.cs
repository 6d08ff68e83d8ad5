/*
 * A pooled one-shot player: Play activates the object and starts the clip on its AudioSource,
 * which is found once and cached. Update deactivates the object when the source stops, which frees
 * it for SoundMgr to reuse.
 */
using UnityEngine;

// one playing effect sound; goes back to the pool when its clip ends
public class Sound : MonoBehaviour
{
    private AudioSource m_source;

    public bool isOpen { get { return gameObject.activeSelf; } }

    public void Play( AudioClip _clip, float _volume )
    {
        gameObject.SetActive( true );
        if( null == m_source )
        {
            m_source = GetComponent<AudioSource>();
        }
        m_source.clip = _clip;
        m_source.volume = _volume;
        m_source.Play();
    }

    public void SetVolume( float _volume )
    {
        if( null != m_source )
        {
            m_source.volume = _volume;
        }
    }

    public void Stop()
    {
        if( null != m_source )
        {
            m_source.Stop();
        }
        gameObject.SetActive( false );
    }

    void Update()
    {
        if( false == m_source.isPlaying )
        {
            Stop();
        }
    }
}

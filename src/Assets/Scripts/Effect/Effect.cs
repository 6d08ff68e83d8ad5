/*
 * A pooled effect instance: Open activates it and restarts its timer, and each frame a non-looping
 * one counts up to lifeTime and deactivates itself, which frees it for EffectMgr to reuse.
 */
using UnityEngine;

// a played effect: closes itself after lifeTime unless it loops
public class Effect : MonoBehaviour
{
    public float lifeTime = 2.0f;

    private int m_key;
    private bool m_isLoop;
    private float m_time;

    public int getKey { get { return m_key; } }
    public bool isOpen { get { return gameObject.activeSelf; } }

    public void SetKey( int _key )
    {
        m_key = _key;
    }

    public void Open( bool _isLoop )
    {
        m_isLoop = _isLoop;
        m_time = 0f;
        gameObject.SetActive( true );
    }

    public void Close()
    {
        gameObject.SetActive( false );
    }

    void Update()
    {
        // A looping effect stays on until Close is called.
        if( m_isLoop )
        {
            return;
        }

        m_time += Time.deltaTime;
        if( m_time >= lifeTime )
        {
            Close();
        }
    }
}

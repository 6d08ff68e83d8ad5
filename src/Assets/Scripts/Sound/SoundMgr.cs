/*
 * Volumes are read from PlayerPrefs in Awake, and the lazy Instance lives across scene loads.
 * PlayEffectSound loads a clip from Resources and plays it at the effect volume on a free pooled
 * Sound, or on a new child object.
 */
using UnityEngine;
using System.Collections.Generic;

// effect sounds (pooled), effect and bgm volumes kept in the prefs
public class SoundMgr : MonoBehaviour
{
    private static SoundMgr m_instance;

    public static SoundMgr Instance
    {
        get
        {
            if( null == m_instance )
            {
                GameObject obj = new GameObject( "SoundMgr" );
                DontDestroyOnLoad( obj );
                m_instance = obj.AddComponent<SoundMgr>();
            }
            return m_instance;
        }
    }

    const string btnSoundPath = "sound/btn";

    private float m_volumeEffect = 1f;
    private float m_volumeBgm = 1f;
    private List<Sound> m_soundList = new List<Sound>();

    public float getVolume_effect { get { return m_volumeEffect; } }
    public float getVolume_bgm { get { return m_volumeBgm; } }

    void Awake()
    {
        // Defaults to 1, full volume, when nothing has been saved yet.
        m_volumeEffect = PlayerPrefs.GetFloat( "volume_effect", 1f );
        m_volumeBgm = PlayerPrefs.GetFloat( "volume_bgm", 1f );
    }

    public void SetVolume_effect( float _volume, bool _isSave )
    {
        m_volumeEffect = _volume;
        // Sounds already playing change volume at once; idle pooled ones are given the volume
        // again on their next Play anyway.
        for( int i = 0; i < m_soundList.Count; ++i )
        {
            m_soundList[i].SetVolume( _volume );
        }

        // Passing false changes the volume for this session only, and a later call with true
        // stores it.
        if( _isSave )
        {
            PlayerPrefs.SetFloat( "volume_effect", _volume );
            PlayerPrefs.Save();
        }
    }

    public void SetVolume_bgm( float _volume, bool _isSave )
    {
        // The value is only stored here; this method touches no music source.
        m_volumeBgm = _volume;
        if( _isSave )
        {
            PlayerPrefs.SetFloat( "volume_bgm", _volume );
            PlayerPrefs.Save();
        }
    }

    public void PlayBtnSound()
    {
        PlayEffectSound( btnSoundPath );
    }

    public Sound PlayEffectSound( string _path )
    {
        AudioClip clip = Resources.Load<AudioClip>( _path );
        if( null == clip )
        {
            Debug.LogError( "SoundMgr::PlayEffectSound()[ null == AudioClip ] : " + _path );
            return null;
        }

        // A Sound whose object is inactive has finished or been stopped and can be reused.
        Sound sound = m_soundList.Find( ( _search ) => false == _search.isOpen );
        if( null == sound )
        {
            GameObject obj = new GameObject( "Sound" );
            ResUtil.SetAttach( obj.transform, transform );
            // The AudioSource is added before Sound, so Sound.Play finds it through GetComponent.
            obj.AddComponent<AudioSource>();
            sound = obj.AddComponent<Sound>();
            m_soundList.Add( sound );
        }

        sound.Play( clip, m_volumeEffect );
        return sound;
    }
}

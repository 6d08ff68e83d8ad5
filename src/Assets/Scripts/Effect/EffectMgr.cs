/*
 * Plays effects made from Resources prefabs and pools the instances. GetEffect reuses an inactive
 * instance made from the same path, or creates one, and then reparents it. Each public Play then
 * places or scales it and opens it. The lazy Instance creates its own host object on first use.
 */
using UnityEngine;
using System.Collections.Generic;

// effect prefabs (Resources) played at a place or on an entity's dummy; pooled by path
public class EffectMgr : MonoBehaviour
{
    private static EffectMgr m_instance;

    public static EffectMgr Instance
    {
        get
        {
            if( null == m_instance )
            {
                GameObject obj = new GameObject( "EffectMgr" );
                m_instance = obj.AddComponent<EffectMgr>();
            }
            return m_instance;
        }
    }

    private List<Effect> m_effectList = new List<Effect>();

    private Effect GetEffect( string _path, Transform _parent )
    {
        // Instances are matched by the path's hash code, which SetKey stores on the effect when it
        // is created.
        int key = _path.GetHashCode();
        // Instances destroyed elsewhere, for example along with an entity they were attached to,
        // leave null entries, and these are dropped before the search.
        m_effectList.RemoveAll( ( _search ) => null == _search );

        Effect effect = m_effectList.Find( ( _search ) => false == _search.isOpen && _search.getKey == key );
        if( null == effect )
        {
            GameObject obj = ResUtil.CreateGameObject( _path );
            if( null == obj )
            {
                return null;
            }

            effect = obj.GetComponent<Effect>();
            if( null == effect )
            {
                // A prefab without an Effect component gets one, so it still closes after the
                // default lifeTime.
                effect = obj.AddComponent<Effect>();
            }
            effect.SetKey( key );
            m_effectList.Add( effect );
        }

        ResUtil.SetAttach( effect.transform, _parent );
        return effect;
    }

    public Effect Play( string _path, Vector3 _pos, Quaternion _rot, float _size, bool _isLoop = false )
    {
        // The effect is placed under the manager itself and then moved to the given world position
        // and rotation.
        Effect effect = GetEffect( _path, transform );
        if( null == effect )
        {
            return null;
        }

        effect.transform.position = _pos;
        effect.transform.rotation = _rot;
        effect.transform.localScale = Vector3.one * _size;
        effect.Open( _isLoop );
        return effect;
    }

    public Effect Play( Entity _entity, string _path, eDUMMY _dummy, float _size, bool _isLoop = false )
    {
        return Play( _entity.getModel.GetDummy( _dummy ), _path, _size, _isLoop );
    }

    public Effect Play( Entity _entity, string _path, string _dummy, float _size, bool _isLoop = false )
    {
        Transform dummy = _entity.getModel.GetDummy( _dummy );
        // A missing named dummy falls back to the entity's own transform, as the eDUMMY overload
        // does through GetDummy.
        return Play( null != dummy ? dummy : _entity.transform, _path, _size, _isLoop );
    }

    private Effect Play( Transform _parent, string _path, float _size, bool _isLoop )
    {
        Effect effect = GetEffect( _path, _parent );
        if( null == effect )
        {
            return null;
        }

        // Only the scale is set; position and rotation stay as the attach to the parent left them.
        effect.transform.localScale = Vector3.one * _size;
        effect.Open( _isLoop );
        return effect;
    }
}

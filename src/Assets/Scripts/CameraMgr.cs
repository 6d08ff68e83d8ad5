using UnityEngine;

// the battle camera: drags move it over the field (world x/z, kept within minPos..maxPos), weapons shake it
public class CameraMgr : MonoSingletonBase<CameraMgr>
{
    public Vector3 minPos = new Vector3( -10f, 0f, -10f );
    public Vector3 maxPos = new Vector3( 10f, 0f, 10f );
    public float shakeTime = 0.3f;

    private Vector3 m_pos;
    private Vector3 m_shake;
    private float m_shakeTime;

    public override void Awake()
    {
        base.Awake();
        m_pos = transform.position;
    }

    // the field runs along world z, the screen's sideways axis in the battle's side view: a sideways drag (_x) moves along it
    public void SetCameraMove( float _x, float _y )
    {
        m_pos.z = Mathf.Clamp( m_pos.z + _x, minPos.z, maxPos.z );
        m_pos.x = Mathf.Clamp( m_pos.x + _y, minPos.x, maxPos.x );
    }

    public void Shake( Vector3 _power )
    {
        m_shake = _power;
        m_shakeTime = shakeTime;
    }

    void LateUpdate()
    {
        Vector3 offset = Vector3.zero;
        if( m_shakeTime > 0f )
        {
            m_shakeTime -= Time.deltaTime;
            float rate = Mathf.Max( 0f, m_shakeTime ) / shakeTime;
            offset = new Vector3( Random.Range( -m_shake.x, m_shake.x ), Random.Range( -m_shake.y, m_shake.y ), Random.Range( -m_shake.z, m_shake.z ) ) * rate;
        }
        transform.position = m_pos + offset;
    }
}

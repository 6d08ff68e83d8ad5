using UnityEngine;

/// <summary>
/// 무기 충돌 : hands the weapon's colliders' trigger hits to the weapon
/// </summary>
public class WeaponTrigger : MonoBehaviour
{
    private System.Action<Transform, Collider> m_action;
    private Collider m_collider;

    public void Init(System.Action<Transform, Collider> _action, Collider _collider)
    {
        m_action = _action;
        m_collider = _collider;
    }

    public void SetEnable(bool _enable)
    {
        if (null != m_collider)
            m_collider.enabled = _enable;
    }

    /// <summary>
    /// Hits before Init are ignored; the weapon gets this object's transform, so one handler can
    /// tell which weapon part was struck.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (null != m_action)
            m_action(transform, other);
    }
}

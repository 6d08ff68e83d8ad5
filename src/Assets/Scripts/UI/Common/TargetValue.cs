using UnityEngine;

/// <summary>
/// A value that moves toward its target at a fixed speed (units per second) on each Update.
/// </summary>
public class TargetValue
{
    private float m_value = 0f;
    private float m_target = 0f;
    private float m_speed = 1f;

    public float getValue
    {
        get { return m_value; }
    }

    public void SetTarget(float _target)
    {
        m_target = _target;
    }

    /// <summary>
    /// Jumps to the value at once (the target too).
    /// </summary>
    public void SetValue(float _value)
    {
        m_value = _value;
        m_target = _value;
    }

    public void SetSpeed(float _speed)
    {
        m_speed = _speed;
    }

    public void Update()
    {
        m_value = Mathf.MoveTowards(m_value, m_target, m_speed * Time.deltaTime);
    }
}

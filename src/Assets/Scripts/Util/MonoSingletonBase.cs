using UnityEngine;

/// <summary>
/// A scene object reachable as Instance while it exists: set in Awake, cleared when destroyed.
/// </summary>
public class MonoSingletonBase<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_instance = null;

    public static T Instance
    {
        get { return m_instance; }
    }

    public virtual void Awake()
    {
        // A later Awake of another instance replaces this one.
        m_instance = this as T;
    }

    protected virtual void OnDestroy()
    {
        // Only the current instance clears it, so destroying an older duplicate leaves the live
        // one in place.
        if (m_instance == this)
        {
            m_instance = null;
        }
    }
}

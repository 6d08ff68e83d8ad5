/// <summary>
/// 플랫폼에 독립적인 싱클톤
/// </summary>
public class XcSingleton<T> where T : class, new()
{
    /// <summary>
    /// A lock object shared by every access for this T, used only while the instance is first
    /// created.
    /// </summary>
    private static object m_syncobj = new object();

    /// <summary>
    /// Volatile means a thread that skips the lock reads either null or a fully created instance.
    /// </summary>
    private static volatile T m_instance = null;
    public static T Instance
    {
        get
        {
            // The first check avoids taking the lock once the instance exists. The second check,
            // inside the lock, stops two threads from both creating one.
            if (null == m_instance)
            {
                lock (m_syncobj)
                {
                    if (null == m_instance)
                    {
                        // The new() constraint lets the type build T itself. The instance is never
                        // replaced or cleared afterward.
                        m_instance = new T();
                    }
                }
            }
            return m_instance;
        }
    }
}

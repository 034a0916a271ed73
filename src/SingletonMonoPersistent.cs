/*
 * Keeps one persistent instance per subclass T. Instance finds an existing object lazily. Awake
 * claims the slot and keeps the object across scene loads, and any later copy destroys its own
 * GameObject.
 */
using UnityEngine;

public abstract class SingletonMonoPersistent<T> : MonoBehaviour where T : SingletonMonoPersistent<T>
{
    private static T m_instance;

    protected SingletonMonoPersistent() { }

    public static T Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = FindObjectOfType(typeof (T)) as T;
            return m_instance;
        }
    }

    public static bool Created
    {
        get { return m_instance != null; }
    }

    protected virtual void Awake()
    {
        if (m_instance == null || m_instance == this)
        {
            m_instance = this as T;
            DontDestroyOnLoad(m_instance);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    protected virtual void OnApplicationQuit()
    {
        // Clears the slot on quit so Created reports false afterwards.
        m_instance = null;
    }
}

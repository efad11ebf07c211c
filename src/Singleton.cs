using UnityEngine;

/// <summary>
/// Instance gives the live T, and creates a GameObject holding one when there is none. Once
/// applicationIsQuitting is set, it gives null and creates nothing.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static bool applicationIsQuitting = false;

    public static T Instance
    {
        get
        {
            if (applicationIsQuitting)
            {
                return null;
            }
            T instance = (T)FindObjectOfType(typeof(T));
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}

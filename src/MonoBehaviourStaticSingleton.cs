using UnityEngine;

/// <summary>
/// The first one lives on across scene loads; a later copy destroys itself.
/// </summary>
public class MonoBehaviourStaticSingleton<T> : MonoBehaviour where T : MonoBehaviourStaticSingleton<T>
{
    public static T Instance;

    protected virtual void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this as T;
        DontDestroyOnLoad(gameObject);
    }
}

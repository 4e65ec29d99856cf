using UnityEngine;

/// <summary>
/// One per scene: the last one awake is the Instance.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviourSingleton<T>
{
    public static T Instance;

    public virtual void Awake()
    {
        Instance = this as T;
    }
}

/*
 * Base for singleton UI panels. The first instance to Awake becomes the static Instance, and later
 * duplicates destroy their own GameObject. The first child transform is the panel root, which
 * static Show and Hide toggle through the virtual ShowUI and HideUI that subclasses extend. Hide
 * also hides the banner through SDKManager.
 */
using UnityEngine;

public class BaseSingletonUI<T>:MonoBehaviour where T:Component
{
    /// <summary>
    /// Static per closed generic type, so each subclass T keeps its own Instance.
    /// </summary>
    protected static T Instance;
    public bool dontDestroyOnLoad = false;
    public bool hideInAwake = true;

    protected Transform mRoot;
    protected virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = this as T;
        }
        else
        {
            Destroy(gameObject);
            // Returning here keeps the duplicate from touching mRoot or calling Show while it is
            // being destroyed.
            return;
        }

        if (dontDestroyOnLoad)
        {
            DontDestroyOnLoad(gameObject);
        }

        // Requires at least one child, since GetChild(0) throws on a childless transform.
        mRoot = transform.GetChild(0);
        mRoot.SetActive(!hideInAwake);
        if(!hideInAwake)
        {
            Show();
        }
    }

    /// <summary>
    /// Works only after Awake has assigned Instance; calling it earlier fails on a null Instance.
    /// </summary>
    public static void Show()
    {
        (Instance as BaseSingletonUI<T>).ShowUI();
    }

    public virtual void ShowUI()
    {
        mRoot.SetActive(true);
    }

    public static void Hide()
    {
        SDKManager.HideBanner();
        (Instance as BaseSingletonUI<T>).HideUI();
    }

    public virtual void HideUI()
    {
        mRoot.SetActive(false);
    }
}

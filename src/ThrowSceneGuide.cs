/*
 * Runs a two-step first-play tutorial. Each panel appears at once, but its ClickHide is enabled
 * only after a delay (1.2 s, then 1 s), and closing the first panel opens the second.
 */
using UnityEngine;

public class ThrowSceneGuide : MonoBehaviourSingleton<ThrowSceneGuide>
{
    public ClickHide teach1;
    public ClickHide teach2;

    public override void Awake()
    {
        base.Awake();

        if (!LocalPlayerPrefs.FirstPlayThrowScene)
        {
            return;
        }
        teach1.enabled = false;
        teach2.enabled = false;
        SDKManager.ActionLog(EventID.Act_009);
    }

    public static void Show()
    {
       
        // Invoke finds methods by name, so renaming Teach1CanClose or Teach2CanClose breaks these
        // delays.
        Instance.Invoke("Teach1CanClose", 1.2f);
        Instance.teach1.gameObject.SetActive(true);
        Instance.teach1.callBack += () => {
            Instance.Invoke("Teach2CanClose", 1f);
            Instance.teach2.gameObject.SetActive(true);
        };
        
    }

    void Teach1CanClose()
    {
        teach1.enabled = true;
    }

    void Teach2CanClose()
    {
        teach2.enabled = true;
        LocalPlayerPrefs.FirstPlayThrowScene = false;
    }
}

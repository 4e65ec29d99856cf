/*
 * One-time guide for the shaving scene. It destroys itself once the first-play flag is cleared.
 * Otherwise Show displays the tutorial, lets it close after 1.2 s, and clears the flag through the
 * ClickHide callback.
 */
using UnityEngine;

public class ShaveingSceneGuide : MonoBehaviourSingleton<ShaveingSceneGuide>
{
    public ClickHide teach;

    public override void Awake()
    {
        base.Awake();
        if (!LocalPlayerPrefs.FirstPlayShavingScene)
        {
            Destroy(gameObject);
            return;
        }
        // The ClickHide component stays disabled until TeachCanClose enables it 1.2 s after Show.
        teach.enabled = false;
    }

    public static void Show()
    {
        Instance.Invoke("TeachCanClose", 1.2f);
        Instance.teach.SetActive(true);
        Instance.teach.callBack +=
            () =>
            {
                LocalPlayerPrefs.FirstPlayShavingScene = false;
            };
    }

    void TeachCanClose()
    {
        teach.enabled = true;
    }
}

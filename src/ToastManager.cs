using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a message on GameScene's UI and hides it again after 2 s.
/// </summary>
public class ToastManager : MonoBehaviourSingleton<ToastManager>
{
    [SerializeField] Text mText;

    public static void Show(string _msg)
    {
        Debug.Log("Toast: " + _msg);
        Instance.mText.text = _msg;
        Instance.mText.SetActive(true);
        Instance.CancelInvoke();
        Instance.Invoke("HideToast", 2f);
    }

    void HideToast()
    {
        mText.SetActive(false);
    }
}

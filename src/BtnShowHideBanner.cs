using UnityEngine;
using UnityEngine.UI;

public class BtnShowHideBanner : MonoBehaviour
{
    /// <summary>
    /// If true the button shows the banner; if false it hides it.
    /// </summary>
    public bool show;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        if (show)
        {
            SDKManager.ShowBanner();
        }
        else
        {
            SDKManager.HideBanner();
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

public class BtnSendActionLog : MonoBehaviour
{
    /// <summary>
    /// Sent as the action-log id on every click.
    /// </summary>
    [SerializeField]
    int id;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        SDKManager.ActionLog(id);
    }
}

/*
 * HUD for the shaving scene. A tool icon follows the pointer while the pad is held, a bar and a
 * text show the remaining time, and a money panel reports the reward. Pad input only counts while
 * ShavingScene allows shaving and this UI's root is active, and any such event sets
 * ShavingScene.timing. Showing this UI hides MainUI, and hiding it shows MainUI again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShavingGameUI : BaseSingletonUI<ShavingGameUI>
{
    [SerializeField] Transform mToolTrans;
    [SerializeField] Image mTimeBar;
    [SerializeField] Text mTimeText;
    [SerializeField] Text mMoneyText;
    [SerializeField] Transform mGetMoneyTrans;
    [SerializeField] Text mGetMoneyText;
    [SerializeField] Transform mSkipBtn;

    Vector3 mToolOriPos;
    void Start()
    {
        EventMgr.AddListener("GameControllPad_Down", PadEvent);
        EventMgr.AddListener("GameControllPad_Drag", PadEvent);
        EventMgr.AddListener("GameControllPad_Up", PadEvent);
        // The starting position is stored so that OnPadUp can put the tool back.
        mToolOriPos = mToolTrans.position;
    }
    public override void ShowUI()
    {
        base.ShowUI();
        ShowHideGetMoneyTrans(false);
        Instance.OnPadUp();
        Instance.mSkipBtn.SetActive(true);
        MainUI.Hide();
    }

    public override void HideUI()
    {
        base.HideUI();
        MainUI.Show();
    }

    void Update()
    {

    }

    public static void SetTime(float _time)
    {
        // 7.5 becomes "7.50" and then "7:50"; the bar treats 15 s as full.
        Instance.mTimeText.text = _time.ToString("f2").Replace(".", ":");
        Instance.mTimeBar.fillAmount = _time / 15f;
    }

    void PadEvent(string _eventName, object _arg)
    {
        if (!ShavingScene.Instance.canShave) return;
        if(!mRoot.ActiveSelf()) return;
        ShavingScene.Instance.timing = true;
        Vector2 _pos = (_arg as UnityEngine.EventSystems.PointerEventData).position;
        if (_eventName == "GameControllPad_Down" || _eventName == "GameControllPad_Drag")
        {
            OnMove(_pos);
        }
        else if (_eventName == "GameControllPad_Up")
            OnPadUp();
    }
    void OnMove(Vector3 _pos)
    {
        mToolTrans.position = UIManager.ConvertScreenToUIPoint(_pos);
    }

    void OnPadUp()
    {
        mToolTrans.position = mToolOriPos;
    }

    public static void SetMoney(float _money)
    {
        Instance.mMoneyText.text = "￥" + _money.ToString("f2");
    }

    public static void ShowHideGetMoneyTrans(bool _show, float _money = 0)
    {
        // Showing hides the skip button and opens the panel 1.5 s later through ShowMoneyGetTrans,
        // while hiding closes the panel and the banner at once. The amount text is written in both
        // cases, so it is ready before the panel appears.
        if (_show)
        {
            Instance.mSkipBtn.SetActive(false);
            Instance.Invoke("ShowMoneyGetTrans", 1.5f);
        }
        else
        {
            Instance.mGetMoneyTrans.SetActive(false);
            SDKManager.HideBanner();
        }
        Instance.mGetMoneyText.text = "￥" + _money.ToString("f2");
    }

    void ShowMoneyGetTrans()
    {
        SoundManager.PlaySound(SoundManager.Money);
        mGetMoneyTrans.SetActive(true);
        SDKManager.ShowBanner();
    }

    void OnDestroy()
    {
        EventMgr.RemoveListener("GameControllPad_Down", PadEvent);
        EventMgr.RemoveListener("GameControllPad_Drag", PadEvent);
        EventMgr.RemoveListener("GameControllPad_Up", PadEvent);
    }
}

/*
 * Settings popup showing the version, a sound toggle, money, role ID and an invitation code; the
 * banner ad is shown while it is open. The toggle is the inverse of CanSound, so on means muted.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionUI : BaseSingletonUI<OptionUI>
{
    [SerializeField] Text mMoneyText;
    [SerializeField] Text mVesionText;
    [SerializeField] Toggle mCanSoundToggle;
    [SerializeField] Text yaoqingma;
    [SerializeField] Text friendYaoqingma;
    [SerializeField] Text idText;

    protected void Start()
    {
        mVesionText.text = Application.version;
        mCanSoundToggle.isOn = !LocalPlayerPrefs.CanSound;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        mMoneyText.text = LocalPlayerPrefs.CurMoney.ToString("f2");
        //Show ID
        idText.text = "ID：" + WebStaticData.roleID;
        //	邀请码 
        string _code = LocalPlayerPrefs.YaoQingMa;
        if (_code == "")
        {
            // The first time, a random code from 1000000 to 9999998 is generated and saved, so
            // every later opening shows the same code.
            _code = UnityEngine.Random.Range(1000000, 9999999).ToString();
            LocalPlayerPrefs.YaoQingMa = _code;
        }
        yaoqingma.text = "邀请码:" + _code;
        friendYaoqingma.text = "我的邀请码:" + _code;
        
        SDKManager.ShowBanner();
    }

    public override void HideUI()
    {
        base.HideUI();
        SDKManager.HideBanner();
    }

    public void SetCanSound(bool _isOn)
    {
        // _isOn true turns sound off, which matches the inverted toggle set in Start.
        SoundManager.SetCanSound(!_isOn);
    }

    public void ClickShareBtn()
    {
        SDKManager.WeChatShare();
    }

    public void SendYaoQingMa() 
    {
        ThrowRedPacketUI.Show();
    }
}

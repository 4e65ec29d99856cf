/*
 * Shows the red packet reward panel. ClickGetBtn plays a video, then reveals an amount from
 * GameManager.GetMoney with either a single or a double claim button. Both claims credit
 * LocalPlayerPrefs.CurMoney and hide the panel. The static SusCallBack runs after a claim and
 * FailCallBack after exit; ShowWhileThrowing clears both.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ThrowRedPacketUI : BaseSingletonUI<ThrowRedPacketUI>
{
  
    public static Action SusCallBack;
    public static Action FailCallBack;
    [SerializeField]
    private Text mGetMoneyText;
    [SerializeField]
    private Text mCheckInTips;
    [SerializeField]
    private Button mDoubleGetBtn;
    [SerializeField]
    private Button mSingleGetBtn;
    float mCurMoney;
    [SerializeField]
    Transform mGetMoneyUI;
    public void ShowWhileThrowing()
    {
        Show();
        // This runs after Show, so on this path the tip ends up hidden.
        mCheckInTips.SetActive(false);
        SusCallBack = null;
        FailCallBack = null;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // The tip shows how many packets remain before check-in; DailyPunch 5 with 2 already
        // counted today gives 3.
        if (ConfigData.Config.gameConfig.DailyPunch - LocalPlayerPrefs.TodayWatchADCount > 0)
        {
            mCheckInTips.text = "收集" + (ConfigData.Config.gameConfig.DailyPunch - LocalPlayerPrefs.TodayWatchADCount) + "个通关红包即可打卡";
            mCheckInTips.SetActive(true);
        }
        else
        {
            mCheckInTips.SetActive(false);
        }
        mCurMoney = 0;
    }

    public void ClickGetBtn()
    {
        SDKManager.ShowVideo((_status) =>
        {
            if (_status)
            {
               
                mGetMoneyUI.SetActive(true);
                mCurMoney = GameManager.Instance.GetMoney();
                mGetMoneyText.text = "￥" + mCurMoney.ToString("f2");
                // About 60% of the time only the single claim is offered; otherwise only the
                // double claim, which needs a second video.
                var rand = UnityEngine.Random.Range(0, 100) < 60;
                mSingleGetBtn.SetActive(rand);
                mDoubleGetBtn.SetActive(!rand);
                SoundManager.PlaySound(SoundManager.Money);

                SDKManager.ShowBanner();
            }
            else
            {
                ToastManager.Show("观看完整视频获取奖励");
            }
        });
        
    }

    public void ClickExit()
    {

        Hide();
        FailCallBack?.Invoke();
    }

    public void ClickDoubleGet()
    {
        SDKManager.ShowVideo((_status) =>
        {
            if (_status)
            {
                LocalPlayerPrefs.CurMoney += mCurMoney * 2;
                MainUI.RefreshMoney();
                mGetMoneyUI.SetActive(false);
                Hide();
                if (SusCallBack != null)
                {
                    // The daily count rises only when a success callback is registered, so packets
                    // opened through ShowWhileThrowing do not count toward check-in.
                    LocalPlayerPrefs.TodayWatchADCount++;
                    SusCallBack();
                }
            }
            else
            {
                ToastManager.Show("观看完整视频获取奖励");
            }
            
        });

    }

    public void ClickSingleGet()
    {
        LocalPlayerPrefs.CurMoney += mCurMoney;
        MainUI.RefreshMoney();
        mGetMoneyUI.SetActive(false);
        Hide();
        if (SusCallBack != null)
        {
            LocalPlayerPrefs.TodayWatchADCount++;
            SusCallBack();
        }
    }
}

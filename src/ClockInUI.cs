/*
 * Daily clock-in panel backed by LocalPlayerPrefs. RefreshUI starts a new day when the calendar
 * date changes and marks the buttons for days already clocked in. ClickBtn takes a 1-based day
 * number and allows clock-in only for the next day in sequence. Clock-in also requires today's
 * watched-ad count to reach a configured threshold: FirstPunch for day 1, DailyPunch otherwise. On
 * success it advances ClockInDays and sets TodayClockIn. Button children are 0-based, so day n is
 * child n-1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ClockInUI : BaseSingletonUI<ClockInUI>
{
    [SerializeField]
    Text mTotalDaysText1;
    [SerializeField]
    Text mTotalDaysText2;
    [SerializeField]
    Text mTodayWatchADText;
    [SerializeField]
    Transform mBtns;
    void RefreshUI()
    {
        // -1 means no login time has been stored yet.
        if(LocalPlayerPrefs.LogInTime== -1)
        {
            LocalPlayerPrefs.LogInTime = DateTime.Now.Ticks;
        }
        
        // Compares local calendar dates. For example, a stored 23:50 yesterday against 00:10 now
        // resets today's ad count and clock-in flag.
        if(new DateTime(LocalPlayerPrefs.LogInTime).Date != DateTime.Now.Date)
        {
            LocalPlayerPrefs.LogInTime = DateTime.Now.Ticks;
            LocalPlayerPrefs.TodayWatchADCount = 0;
            LocalPlayerPrefs.TodayClockIn = false;
        }

        //打卡按钮页面
        for (int i = 0; i < LocalPlayerPrefs.ClockInDays; i++)
        {
            // Only visits days already clocked in, so each gets the done image and is disabled;
            // buttons for later days keep their scene state.
            SetBtnClockIn(i, i < LocalPlayerPrefs.ClockInDays, false);
        }

        //打卡红包总次数
        //今天已领取红包
        mTotalDaysText1.text = LocalPlayerPrefs.ClockInDays.ToString();
        mTotalDaysText2.text = LocalPlayerPrefs.ClockInDays.ToString();
        mTodayWatchADText.text =
            $"今天已收集{LocalPlayerPrefs.TodayWatchADCount}个通关红包";

    }

    void SetBtnClockIn(int _index, bool _isClockIn, bool _checkRedPacket)
    {
        Transform item = mBtns.GetChild(_index);
        // The button is disabled before the clocked-in check, so it also stays disabled when
        // _isClockIn is false.
        item.GetComponent<Button>().interactable = false;

        if (_isClockIn == false) return;

        item.Find("Image_ClockOK").SetActive(true);
        item.Find("Image_RedPack").SetActive(false);

        if (_checkRedPacket)
        {
            string redPackString = GetRedPackString(_index);
            if (redPackString != "")
            {
                redPackString = redPackString.Replace("元", "");
                // float.Parse throws FormatException if the milestone text is not numeric after
                // the 元 suffix is removed.
                float redPackValue = float.Parse(redPackString);
            }
        }
    }

    string GetRedPackString(int _index)
    {
        Transform item = mBtns.GetChild(_index)
            .Find("Image_RedPack");

        // Only 0-based indices 4, 9, 19 and 29 (days 5, 10, 20 and 30) carry reward text; every
        // other index yields an empty string.
        switch(_index)
        {
            case 4:
            case 9:
            case 19:
            case 29:
                return item.GetComponentInChildren<Text>().text;
            default:
                return "";
        }
    }

    public override void ShowUI()
    {
        base.ShowUI();
        SDKManager.ActionLog((int)Const.cateBtnClickType.BtnClockIn1);
        RefreshUI();
    }

    public void ClickBtn(int _index)
    {
        string log = "";
        bool clockSucc = false;
        if(LocalPlayerPrefs.TodayClockIn)
        {
            log = "请明天再打卡";
        }
        else
        {
            float clockData = 0;
            // Day 1 uses the FirstPunch threshold, and every later day uses DailyPunch.
            if (_index == 1)
            {
                clockData = ConfigData.Config.gameConfig.FirstPunch;
            }
            else
            {
                clockData = ConfigData.Config.gameConfig.DailyPunch;
            }
            // For example, with ClockInDays at 3 only _index 4 can clock in; any other index falls
            // through to the milestone hint below.
            if (_index == LocalPlayerPrefs.ClockInDays + 1)
            {
                if (LocalPlayerPrefs.TodayWatchADCount < clockData)
                {
                    // For example, with a threshold of 3 and 1 ad watched, the toast asks for 2
                    // more.
                    log = $"收集{clockData - LocalPlayerPrefs.TodayWatchADCount}个通关红包即可打卡";
                }
                else
                {
                    clockSucc = true;
                    SetBtnClockIn(_index-1, true, true);
                    // Logs the day count from before the increment on the next line.
                    SDKManager.ActionLog((int)Const.cateBtnClickType.BtnClockIn2, LocalPlayerPrefs.ClockInDays.ToString());
                    LocalPlayerPrefs.ClockInDays++;

                    LocalPlayerPrefs.TodayClockIn = true;
                    RefreshUI();
                }
            }
        }

        if (!clockSucc)
        {
            // When clock-in did not succeed, a milestone day's message replaces any earlier
            // message, including the come-back-tomorrow one.
            string redPackString = GetRedPackString(_index - 1);
            if (redPackString != "")
            {
                log = $"连续签到{_index}天，可直接提现{redPackString}";
            }
        }

        if (log != "")
        {
            ToastManager.Show(log);
        }

    }
}

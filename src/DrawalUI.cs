/*
 * Withdrawal panel. ShowUI resets the agreement toggle, enables the next amount tier after the
 * last one withdrawn, and shows the WeChat bind state and balance. ClickMoneyBtn computes progress
 * toward the selected tier from clock-in days and today's ad count, and sets mCanTiXian and
 * mCurSelectBtn. ClickTiXianBtn checks the toggle, the condition, the condition panel and the
 * binding, then calls SDKManager.CanTixian and TiXian. On success it deducts the amount from
 * CurMoney and refreshes the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DrawalUI : BaseSingletonUI<DrawalUI>
{
    [SerializeField]
    Toggle mAgreeToggle;
    [SerializeField]
    Transform mTixianTiaoJian;
    [SerializeField]
    Transform mMoneyBtnsTrans;
    [SerializeField]
    Transform mRecordPrefab;
    [SerializeField]
    Transform mRecordContent;
    [SerializeField]
    Transform mRecordTrans;

    [SerializeField]
    Text mBindText;
    [SerializeField]
    Text mMoneyText;

    /// <summary>
    /// True only when the selected tier's ad progress is full and its day requirement is met; reset
    /// on every ShowUI.
    /// </summary>
    bool mCanTiXian = false;
    /// <summary>
    /// 0-based tier index, mapped to an amount in fen in ClickTiXianBtn.
    /// </summary>
    int mCurSelectBtn;

    public override void ShowUI()
    {
        base.ShowUI();
        mAgreeToggle.isOn = false;
        mCanTiXian = false;
        RefreshMoneyBtns();

        //绑定账号 绑定账号并显示已绑定后无法退出
        mBindText.text = LocalPlayerPrefs.WeChatOpenID != "" ? "已绑定" : "去绑定";

        mTixianTiaoJian.SetActive(false);
        RefreshMoneyUI();
    }

    //绑定账号按钮
    public  void ClickBindBtn()
    {
        if (LocalPlayerPrefs.WeChatOpenID != "")
            return;
        // The callback re-reads the open id after the login attempt, so the label changes only if
        // binding actually stored one.
        SDKManager.LoginWeChat(() => mBindText.text = LocalPlayerPrefs.WeChatOpenID != "" ? "已绑定" : "去绑定");
    }

    //签到按钮 显示签到界面
    public void ClickClockInBtn()
    {
        ClockInUI.Show();
    }

    //根据今天提现次数隐藏提现按钮 以及初始化选中第一个按钮
    void RefreshMoneyBtns()
    {
        // TiXianBtn holds the tier index of the last successful withdrawal.
        int nowTixianBtnCount = LocalPlayerPrefs.TiXianBtn;
        // Starts at child 1, so child i is tier i-1. For example, with TiXianBtn 0, tier 0 is
        // disabled and tier 1 is enabled and selected.
        for (int i = 1; i < mMoneyBtnsTrans.childCount; i++)
        {
            Button item = mMoneyBtnsTrans.GetChild(i).GetComponent<Button>();
            mCurSelectBtn = i - 1;
            if (mCurSelectBtn > nowTixianBtnCount)
            {
                item.interactable = true;
                item.Select();
                ClickMoneyBtn(mCurSelectBtn);
                // Stops at the first available tier, so later buttons keep their scene
                // interactable state.
                break;
            }
            else
            {
                item.interactable = false;
            }

        }
    }
    //根据点击的提现按钮更改界面信息
    public void ClickMoneyBtn(int _index)
    {
        // Returns before updating mCanTiXian or mCurSelectBtn. With the condition panel hidden,
        // ClickTiXianBtn's active check then stops the withdrawal.
        if (_index == 5)
        {
            //签到卡提示隐藏
            mTixianTiaoJian.SetActive(false);
            return;
        }

        mTixianTiaoJian.SetActive(true);
        Text conditionUserClockIn = mTixianTiaoJian.Find("Text_ClockDay")
            .GetComponent<Text>();
        Text conditionClockInProgress = mTixianTiaoJian.Find("Text_ClockOver")
            .GetComponent<Text>();
        Image conditionRedPackProgress = mTixianTiaoJian.Find("Fill")
            .GetComponent<Image>();
        Text conditionRedPackText = conditionRedPackProgress.transform.GetChild(0)
            .GetComponent<Text>();
        // Defaults to DailyPunch; only tier 0 switches to FirstPunch and needs just 1 day.
        float dailyRedPacket = ConfigData.Config.gameConfig.DailyPunch;
        int dailyWatchAD = LocalPlayerPrefs.TodayWatchADCount;
        int nowClockInDay = LocalPlayerPrefs.ClockInDays;
        int NeedClockInDay = 1;
        switch (_index)
        {
            case 0:
                NeedClockInDay = 1;
                dailyRedPacket = ConfigData.Config.gameConfig.FirstPunch;
                break;
            case 1:
                NeedClockInDay = 5;
                break;
            case 2:
                NeedClockInDay = 10;
                break;
            case 3:
                NeedClockInDay = 20;
                break;
            case 4:
                NeedClockInDay = 30;
                break;
            default:
                break;
        }

        conditionUserClockIn.text =
        $"连续{NeedClockInDay}天领取{dailyRedPacket}个过关红包";
        conditionClockInProgress.text = $"已连续打卡{nowClockInDay}/{NeedClockInDay}天，今天已领取{dailyWatchAD}个红包";
        conditionRedPackText.text = $"红包：{dailyWatchAD}/ {dailyRedPacket}";
        // Integer count divided by a float gives float division, for example 2 / 3 = 0.67. Image
        // clamps fillAmount to 0..1, so a count above the threshold still reads 1.
        conditionRedPackProgress.fillAmount = dailyWatchAD / dailyRedPacket;

        // For example, a full bar with 5 days clocked in meets tier 1, which needs 5 days.
        mCanTiXian = conditionRedPackProgress.fillAmount >= 1 && nowClockInDay >= NeedClockInDay;
        mCurSelectBtn = _index;
    }

    //查看提现记录
    public void ClickTiXianRecord()
    {
        if(LocalPlayerPrefs.WeChatOpenID == "")
        {
            ToastManager.Show("请先绑定账号");
            return;
        }
        mRecordTrans.SetActive(true);
        // Existing rows are destroyed before the request so repeated opens do not duplicate
        // entries.
        for (int i = mRecordContent.childCount - 1; i > -1; i--)
        {
            mRecordContent.GetChild(i).Destroy();
        }
        SDKManager.TiXianJiLu((_arg) =>
        {
            // Each record is indexed by int: [0] is the ascending sort key, [1] the amount in fen,
            // [2] Unix seconds.
            _arg.Sort((l,r)=> { return l[0] - r[0]; });

            foreach (var item in _arg)
            {
                Transform record = Instantiate(mRecordPrefab);
                record.SetParent(mRecordContent);
                record.localScale = Vector3.one;
                Text recordTime = record.Find("Time").GetComponent<Text>();
                Text recordMoney = record.Find("Money").GetComponent<Text>();
                var date = UnixTimeToDateTime((ulong)item[2]);
                recordTime.text = $"申请时间：{date.Year}-{date.Month}-{date.Day}";
                int money = item[1];

                // Converts fen to yuan, for example 150 becomes "1.50元".
                recordMoney.text = (money / 100f).ToString("f2") + "元";

                record.SetActive(true);
            }
        });
    }

    /// <summary>
    /// Adds the seconds to the UTC epoch, then converts to local time; for example, 86400 is
    /// 1970-01-02 00:00 UTC.
    /// </summary>
    public static DateTime UnixTimeToDateTime(ulong dtVal)
    {
        DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);//用DataTime构造函数设置基准时间
        dt = dt.AddSeconds(dtVal);//在时间基准上加上时间表示
        return dt.ToLocalTime();
    }

    //申请提现按钮
    public void ClickTiXianBtn()
    {
        if (mAgreeToggle.isOn == false)
        {
            ToastManager.Show("请先阅读并同意结算协议");
            return;
        }
        if (mCanTiXian == false)
        {
            ToastManager.Show("提现条件未完成");
            return;
        }
        if (mTixianTiaoJian.ActiveSelf() == false)
        {
            ToastManager.Show("还不够提现金额哦");
            return;
        }
        if(LocalPlayerPrefs.WeChatOpenID == "")
        {
            ToastManager.Show("请先绑定微信");
            return;
        }

        SDKManager.CanTixian((_isLogin) =>
        {
        int money = 0;
            // Amounts are in fen; for example, tier 2 gives 500, which is 5.00 yuan. An unmatched
            // tier leaves 0.
            switch (mCurSelectBtn)
            {
                case 0:
                    money = 30;
                    break;
                case 1:
                    money = 100;
                    break;
                case 2:
                    money = 500;
                    break;
                case 3:
                    money = 1500;
                    break;
                case 4:
                    money = 3000;
                    break;
                default:
                    break;
            }
            ToastManager.Show("正在提现中...");
            SDKManager.TiXian(money, (_isTiXian) =>
            {
                // A false result means the withdrawal was refused, and the balance is left
                // untouched.
                if (_isTiXian == false)
                {
                    ToastManager.Show($"今天提现额度已满，请明天尽早尝试");
                    return;
                }

            //日志：提现的金额
            SDKManager.ActionLog((int)Const.cateBtnClickType.BtnTixian, (money / 100f).ToString());

            //本地记录减少提现的金额
            LocalPlayerPrefs.CurMoney -= money / 100f;

            //更新主界面数值
            MainUI.RefreshMoney();

            // Before this toast, the local balance has already been reduced by money / 100 yuan
            // and the main UI refreshed.
            ToastManager.Show("恭喜您提现成功，请在您的微信查看");
            // Recording this tier makes RefreshMoneyBtns move the selection on to the next tier.
            LocalPlayerPrefs.TiXianBtn = mCurSelectBtn;
            RefreshMoneyBtns();
            RefreshMoneyUI();

        });
        });
    }

    public static void RefreshMoneyUI()
    {
        // Static and reads Instance, so the panel must have completed Awake first.
        Instance.mMoneyText.text = "￥" + LocalPlayerPrefs.CurMoney.ToString("f2");
    }

}

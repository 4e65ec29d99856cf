/*
 * Drives a timed draw popup. Its state is kept as JSON in LocalPlayerPrefs.DrawData: a daily
 * tutorial flag, four per-button watch counts, and tick stamps for the last login and
 * kaiJiangTime. ShowUI loads that state and restarts the round once drawTime hours have passed
 * since kaiJiangTime. It then runs UpdateUI every second to refresh the random name and amount
 * lines and the countdowns, and UpdateUI calls ShowUI again when the round ends. WatchAD
 * increments one button's count after a completed video and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using static SDKManager;

public class LucyDrawUI : BaseSingletonUI<LucyDrawUI>
{
    private class DrawData
    {
        public bool todayTeach;
        public List<int> watchCount;
        /// <summary>
        /// Times are stored as DateTime tick counts in strings. "-1" means no round has started,
        /// and "0" maps to a date that is never today, so the first ShowUI counts as a new day.
        /// </summary>
        public string loginTime = "0";
        public string kaiJiangTime = "-1";
    }

    [SerializeField] Transform mTeachTrans;
    [SerializeField] Transform mDrawTips;
    [SerializeField] Transform mBtns;
    [SerializeField] Text mRandomNameText1;
    [SerializeField] Text mRandomNameText2;
    [SerializeField] Text mRandomMoneyText1;
    [SerializeField] Text mRandomMoneyText2;

    DrawData mData = new DrawData();
    long mKaiJiangTime;
    long mTargetTime;

    

    public override void ShowUI()
    {
        base.ShowUI();
        
        ActionLog(2004);
        if (LocalPlayerPrefs.DrawData == "{}")
        {
            // Saves four zero counts before the read below, so that on a first run the
            // deserialized list exists.
            mData.watchCount = new List<int>(new int[4]);
            Save();
        }
        mData = JsonConvert.DeserializeObject<DrawData>(LocalPlayerPrefs.DrawData);
        if (mData.kaiJiangTime == "-1") mData.kaiJiangTime = DateTime.Now.Ticks.ToString();
        else
        {
            // With drawTime 24, for example, a round that began 25 hours ago resets all four
            // counts and starts a new round now.
            if (new TimeSpan(DateTime.Now.Ticks - long.Parse(mData.kaiJiangTime)).TotalHours >= (int)ConfigData.Config.gameConfig.drawTime)
            {
                mData.kaiJiangTime = DateTime.Now.Ticks.ToString();
                mData.watchCount = new List<int>(new int[4]);
            }
        }
        // The tutorial comes back on a new day.
        if (new DateTime(long.Parse(mData.loginTime)).Date != DateTime.Now.Date)
        {
            mData.loginTime = DateTime.Now.Ticks.ToString();
            mData.todayTeach = false;
        }
        if (!mData.todayTeach)
        {
            mData.todayTeach = true;
            mTeachTrans.SetActive(true);
        }
        mKaiJiangTime = long.Parse(mData.kaiJiangTime);
        // mTargetTime marks the end of the round; drawTime is truncated to whole hours before it
        // is added.
        mTargetTime = mKaiJiangTime + new TimeSpan((int)ConfigData.Config.gameConfig.drawTime, 0, 0).Ticks;

        Save();
        // CancelInvoke keeps a second repeating UpdateUI from stacking up when ShowUI is
        // re-entered, including when UpdateUI itself calls it at round end.
        CancelInvoke();
        InvokeRepeating("UpdateUI", 0, 1);
    }

    public override void HideUI()
    {
        base.HideUI();
        CancelInvoke();
        Save();
    }

    void UpdateUI()
    {
        if (!mRoot.ActiveSelf()) return;
        string _name = RandomLetterWords.Get(3) + "***";
        string _moneyStr = UnityEngine.Random.Range(0.01f, 1000).ToString("f2") + "元红包";
        mRandomNameText1.text = _name;
        mRandomMoneyText1.text = _moneyStr;
        mRandomNameText2.text = _name;
        mRandomMoneyText2.text = _moneyStr;
        // The parts are not padded and Hours leaves out whole days, so 1 h 5 min 7 s left shows as
        // 1:5:7.
        TimeSpan _deltaTime = new TimeSpan(mTargetTime - DateTime.Now.Ticks);
        if (_deltaTime.Ticks <= 0)
        {
            ShowUI();
            return;
        }
        for (int i = 0; i < 4; i++)
        {
            Transform _trans = mBtns.GetChild(i);
            _trans.Find("Text_PriNum").GetComponent<Text>().text = "已参与次数：" + mData.watchCount[i].ToString();
            _trans.Find("Text_Time").GetComponent<Text>().text = _deltaTime.Hours + ":" + _deltaTime.Minutes + ":" + _deltaTime.Seconds;
        }
    }

    void Save()
    {
        LocalPlayerPrefs.DrawData = JsonConvert.SerializeObject(mData);
    }

    public void WatchAD(int _index)
    {
        SDKManager.ActionLog(1023);
        SDKManager.ShowVideo((bool _status) =>
        {
            if (_status)
            {
                mTeachTrans.SetActive(false);
                mDrawTips.SetActive(true);
                // _index picks one of the four counts, the same order as the children of mBtns
                // that UpdateUI labels.
                mData.watchCount[_index]++;
                Save();
            }
            else
                ToastManager.Show("观看完整视频参与抽奖");
        });
    }
}

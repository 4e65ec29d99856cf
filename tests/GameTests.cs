using System;
using com.jaltevo.MiniGameSheep;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestGame;

/// <summary>
/// The game's features through its two scenes, then the rules and error paths they rest on; each from a fresh start.
/// </summary>
public class GameTests
{
    static Color ColorOf(int _num) { return (Color)SheepManager.GetNumColor_Scale(_num)[0]; }

    [Fact]
    public void Loading_FillsTheBar_LogsIn_ThenOpensGameScene()
    {
        Reset();
        SceneManager.LoadScene("Loading");
        var _bar = Find("Loading/ProgressBar").GetComponent<Image>();
        UnityPlayer.Frame();
        Assert.InRange(_bar.fillAmount, 0.01f, 0.2f);
        Assert.True(Scenes.RunUntil(() => _bar.fillAmount >= 0.999f, 10));
        Assert.Null(GameObject.Find("GameManager"));
        Scenes.Run(0.35f);
        Assert.NotNull(GameObject.Find("GameManager"));
        Assert.Null(GameObject.Find("Loading"));
        Assert.Contains("3004:", SDKBridge.Logs);
        Assert.Contains("3005:", SDKBridge.Logs);
        Assert.Equal(SDKBridge.RoleID, WebStaticData.roleID);
    }

    [Fact]
    public void ConfigServerDown_StaysOnLoadingAndLogsTheError()
    {
        Reset();
        WebRequest.ServerUrl = DeadUrl();
        SceneManager.LoadScene("Loading");
        Assert.True(Scenes.RunUntil(() => Log.ToString().Contains("Error: 获取配置失败"), 10));
        Scenes.Run(2);
        Assert.NotNull(GameObject.Find("Loading"));
        Assert.Null(GameObject.Find("GameManager"));
        Assert.Equal(0.8f, Find("Loading/ProgressBar").GetComponent<Image>().fillAmount, 3);
    }

    [Fact]
    public void Config_FromTheServer_OrFromItsOwnJsonWithNoServer()
    {
        Start();
        AssertConfig();
        Reset(_useLocalConfig: true);
        WebRequest.ServerUrl = DeadUrl();
        SceneManager.LoadScene("Loading");
        Assert.True(Scenes.RunUntil(() => GameObject.Find("GameManager") != null, 5));
        AssertConfig();
    }

    static void AssertConfig()
    {
        Assert.Equal(3, ConfigData.Config.gameConfig.DailyPunch);
        Assert.Equal(2, ConfigData.Config.pointLay.Count);
        Assert.Equal(8, ConfigData.Config.level.Count);
        Assert.Equal(16, ConfigData.Config.level[1].target);
    }

    [Fact]
    public void PadAimsMovesTheThrower_AndThrowsTheShownNumber()
    {
        Start();
        GameManager.Instance.LevelUp();
        GameManager.Instance.LevelUp();
        var _man = Find("Man");
        var _num = Find("Man/Num").GetComponent<TextMesh>();
        Scenes.Press(300, 600);
        Assert.True(Shown("Man/Line"));
        Scenes.Run(0.5f);
        Assert.Equal(1.25f, _man.position.x, 2);
        Scenes.Drag(100, 600);
        Scenes.Run(0.5f);
        Assert.Equal(1.6f, _man.position.x, 2);
        string _shown = _num.text;
        Scenes.Release(100, 600);
        Assert.False(Shown("Man/Line"));
        Scenes.Run(1);
        Assert.Equal(_shown, Numbers());
        Assert.InRange(Find("SheepInScene").GetChild(0).position.x, 1.5f, 1.7f);
        int _next = int.Parse(_num.text);
        Assert.Contains(_next, new[] { 2, 4, 8 });
        Assert.Equal(ColorOf(_next), Find("Man/ReadySheep").GetComponent<Renderer>().materials[0].GetColor("_Color"));
    }

    [Fact]
    public void NoThrow_OnAReleaseWithoutPress_OrWhileNoLevelPlays()
    {
        Start();
        Scenes.Release(540, 600);
        Scenes.Run(1);
        Assert.Equal("", Numbers());
        Scenes.Press(540, 600);
        GameManager.Instance.gameState = GameManager.GameState.Complete;
        Scenes.Press(540, 600);
        Assert.False(Shown("Man/Line"));
        Scenes.Release(540, 600);
        Scenes.Run(1);
        Assert.Equal("", Numbers());
    }

    [Fact]
    public void ThrownSheepRollsAndIdles_EqualNumbersMergeWithEffect()
    {
        Start();
        GameManager.Instance.LevelUp();
        var _a = Throw(2, 0);
        Scenes.Run(1);
        Assert.InRange(_a.transform.position.z, -0.5f, 1.5f);
        Assert.True(_a.GetComponent<Rigidbody>().velocity.magnitude < 1);
        var _b = Throw(2, 0);
        Assert.True(Scenes.RunUntil(() => Numbers() == "4", 2));
        var _merged = _a.gameObject.activeSelf ? _a : _b;
        var _other = _merged == _a ? _b : _a;
        Assert.Same(Find("SheepPool"), _other.transform.parent);
        Assert.Equal(0.6f, _merged.transform.localScale.x, 3);
        var _effect = Find("SheepShowUpEffects").GetChild(0);
        Assert.True(_effect.gameObject.activeSelf);
        Scenes.Run(1.1f);
        Assert.False(_effect.gameObject.activeSelf);
        Assert.Equal(ColorOf(4), _merged.transform.Find("Sheep/Yang").GetComponent<Renderer>().materials[1].GetColor("_Color"));
        var _label = Get<Transform>(_merged, "mSheepTextTrans");
        Assert.Equal(UIManager.ConvertToUIPoint(_merged.transform.position + new Vector3(0, 0.3f, 0)), _label.position);
    }

    [Fact]
    public void UnequalNumbersDoNotMerge()
    {
        Start();
        GameManager.Instance.LevelUp();
        Throw(2, 0);
        Scenes.Run(1);
        Throw(4, 0);
        Scenes.Run(1.5f);
        Assert.Equal("2 4", Numbers());
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void TargetReached_DoorOpensSheepRunsOut_ThenPanelOrNextLevel(int _whitePack)
    {
        Start(_whitePack);
        Throw(2, 0);
        Scenes.Run(1);
        Throw(2, 0);
        var _target = Find("Target_3DText").GetComponent<TextMesh>();
        Assert.True(Scenes.RunUntil(() => _target.text == "", 5));
        Scenes.Run(0.6f);
        Assert.Equal(120, Find("Door/L").eulerAngles.y, 1);
        if (_whitePack == 0)
        {
            Assert.True(Scenes.RunUntil(() => Shown("ThrowRedPacketUI/Root"), 5));
            Assert.Equal(0, GameManager.Instance.curLevel);
            Ui<ThrowRedPacketUI>().ClickExit();
        }
        Assert.True(Scenes.RunUntil(() => GameManager.Instance.curLevel == 1, 5));
        Assert.False(Shown("ThrowRedPacketUI/Root"));
        Assert.Equal("", Numbers());
        Assert.Contains("3000:0", SDKBridge.Logs);
        Assert.Equal("16", _target.text);
        Assert.Equal(1, LocalPlayerPrefs.HighestLevel);
        Assert.Equal("1/1024", TextOf("MainUI/Root/LevelProgress/Fill/Text_level"));
        Assert.Equal(1 / 1024f, Find("MainUI/Root/LevelProgress/Fill").GetComponent<Image>().fillAmount, 5);

        var _last = ConfigData.Config.level[ConfigData.Config.level.Count - 1];
        while (GameManager.Instance.curLevel < ConfigData.Config.level.Count) GameManager.Instance.LevelUp();
        Assert.Equal(_last.target.ToString(), _target.text);
        Assert.InRange(GameManager.Instance.GetMoney(), _last.RedPacketMin, _last.RedPacketMax);
    }

    [Fact]
    public void IdleSheepInTheRiver_Lose_ContinueWithVideo_OrSkipToLevel0()
    {
        Start();
        GameManager.Instance.LevelUp();
        Throw(2, 0);
        Assert.True(Scenes.RunUntil(() => Shown("LoseUI/Root"), 60));
        Assert.Contains("2014:", SDKBridge.Logs);
        SDKBridge.SkipVideo = true;
        Ui<LoseUI>().ClickContinueGame();
        Scenes.Run(0.1f);
        Assert.Equal("请观看完整视频;", Toasts());
        Assert.True(Shown("LoseUI/Root"));
        SDKBridge.SkipVideo = false;
        Ui<LoseUI>().ClickContinueGame();
        Scenes.Run(0.1f);
        Assert.False(Shown("LoseUI/Root"));
        Assert.Equal("", Numbers());
        Assert.Equal(1, GameManager.Instance.curLevel);

        Throw(2, 0);
        Assert.True(Scenes.RunUntil(() => Shown("LoseUI/Root"), 60));
        Ui<LoseUI>().ClickSkip();
        Assert.False(Shown("LoseUI/Root"));
        Assert.Equal(0, GameManager.Instance.curLevel);
        Assert.Equal("", Numbers());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RedPacket_VideoThenSingleOrDoubleClaim_OpensShaving(bool _double)
    {
        Start();
        CompleteLevel(1, 8);
        Assert.Equal("收集3个通关红包即可打卡", TextOf("ThrowRedPacketUI/Root/Text_Tips"));
        var _ui = Ui<ThrowRedPacketUI>();
        _ui.ClickGetBtn();
        Scenes.Run(0.1f);
        float _amount = Get<float>(_ui, "mCurMoney");
        Assert.InRange(_amount, 0.1f, 0.3f);
        Assert.Equal("￥" + _amount.ToString("f2"), TextOf("ThrowRedPacketUI/Root/GetMoney/Text_Money"));
        Assert.NotEqual(Shown("ThrowRedPacketUI/Root/GetMoney/Btn_Single"), Shown("ThrowRedPacketUI/Root/GetMoney/Btn_Double"));
        if (_double) _ui.ClickDoubleGet();
        else _ui.ClickSingleGet();
        Scenes.Run(0.1f);
        Assert.Equal(_amount * (_double ? 2 : 1), LocalPlayerPrefs.CurMoney, 4);
        Assert.Equal(1, LocalPlayerPrefs.TodayWatchADCount);
        Assert.Equal(GameManager.GameState.Shaving, GameManager.Instance.gameState);
        Assert.False(Shown("ThrowRedPacketUI/Root"));
    }

    [Fact]
    public void RedPacket_VideoNotWatched_NothingAdded_ExitGoesToTheNextLevel()
    {
        Start();
        CompleteLevel(1, 8);
        SDKBridge.SkipVideo = true;
        var _ui = Ui<ThrowRedPacketUI>();
        _ui.ClickGetBtn();
        Scenes.Run(0.1f);
        Assert.False(Shown("ThrowRedPacketUI/Root/GetMoney"));
        _ui.ClickDoubleGet();
        Scenes.Run(0.1f);
        Assert.Equal("观看完整视频获取奖励;观看完整视频获取奖励;", Toasts());
        _ui.ClickExit();
        Assert.Equal(2, GameManager.Instance.curLevel);
        Assert.Equal(0, LocalPlayerPrefs.CurMoney);
        Assert.Equal(0, LocalPlayerPrefs.TodayWatchADCount);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void FlyingRedPacket_OnAMerge_NeverInWhitePackage_HiddenOnComplete(int _whitePack)
    {
        Start(_whitePack);
        ConfigData.Config.gameConfig.SynRedPacket = 100;
        GameManager.Instance.LevelUp();
        Throw(4, 0);
        Scenes.Run(1);
        Throw(4, 0);
        Scenes.Run(1);
        Assert.Equal(_whitePack == 0, Shown("FlyingRedPacket/Root"));
        if (_whitePack == 1) return;
        var _packet = Find("FlyingRedPacket");
        var _pos = _packet.localPosition;
        Scenes.Run(2.5f);
        Assert.NotEqual(_pos, _packet.localPosition);

        Ui<ThrowRedPacketUI>().ShowWhileThrowing();
        Assert.False(Shown("ThrowRedPacketUI/Root/Text_Tips"));
        ClaimSingle();
        Assert.True(LocalPlayerPrefs.CurMoney > 0);
        Assert.Equal(0, LocalPlayerPrefs.TodayWatchADCount);
        Assert.Equal(GameManager.GameState.Playing, GameManager.Instance.gameState);

        Throw(8, 1.2f);
        Scenes.Run(1);
        Throw(8, 1.2f);
        Assert.True(Scenes.RunUntil(() => GameManager.Instance.gameState == GameManager.GameState.Complete, 2));
        Assert.False(Shown("FlyingRedPacket/Root"));
    }

    [Fact]
    public void Shaving_GuideThenTouchesShaveTheWool_CoinsPay_WatchCredits()
    {
        Start();
        CompleteLevel(1, 8);
        ClaimSingle();
        float _claimed = LocalPlayerPrefs.CurMoney;
        var _wool = Find("ShavingScene/Root/Wool");
        Assert.Equal(ColorOf(16), _wool.GetComponent<Renderer>().material.GetColor("_Color"));
        Assert.Equal(Find("ShavedCamPos").position, Camera.main.transform.position);
        Assert.False(Shown("MainUI/Root"));

        Assert.True(Shown("ShaveingSceneGuide/Teach"));
        Click();
        Assert.True(Shown("ShaveingSceneGuide/Teach"));
        Scenes.Run(1.2f);
        Click();
        Assert.False(Shown("ShaveingSceneGuide/Teach"));
        Assert.False(LocalPlayerPrefs.FirstPlayShavingScene);

        Scenes.Run(1);
        Assert.Equal("15:00", TextOf("ShavingGameUI/Root/Text_Time"));
        var _vertices = _wool.GetComponent<MeshFilter>().mesh.vertices;
        var _mask = Get<Texture2D>(_wool.GetComponent<Wool>(), "mTex");
        Vector3 _screen = Camera.main.WorldToScreenPoint(_wool.TransformPoint(_vertices[40]));
        Scenes.Press(_screen.x, _screen.y);
        Scenes.Run(1.1f);
        Assert.Equal(Color.black, _mask.GetPixel(4 * 16 / 9, 4 * 16 / 9));
        Assert.Equal(Color.white, _mask.GetPixel(0, 0));
        Assert.Equal("￥0.01", TextOf("ShavingGameUI/Root/Text_Money"));
        Assert.NotEqual("15:00", TextOf("ShavingGameUI/Root/Text_Time"));

        foreach (var _vertex in _vertices)
        {
            _screen = Camera.main.WorldToScreenPoint(_wool.TransformPoint(_vertex));
            Scenes.Drag(_screen.x, _screen.y);
            UnityPlayer.Frame();
        }
        Scenes.Release(_screen.x, _screen.y);
        Scenes.Run(1);
        Assert.False(Shown("ShavingGameUI/Root/GetMoney"));
        Scenes.Run(0.6f);
        Assert.True(Shown("ShavingGameUI/Root/GetMoney"));
        float _earned = Get<float>(ShavingScene.Instance, "mCurMoney");
        Assert.True(_earned >= 0.02f);
        Assert.Equal("￥" + _earned.ToString("f2"), TextOf("ShavingGameUI/Root/GetMoney/Text_GetMoney"));

        ShavingScene.Instance.WatchAD();
        Scenes.Run(0.1f);
        Assert.Equal(_claimed + _earned, LocalPlayerPrefs.CurMoney, 4);
        Assert.Equal(Find("ThrowSceneCamPos").position, Camera.main.transform.position);
        Assert.Equal(2, GameManager.Instance.curLevel);
        Assert.True(Shown("MainUI/Root"));
    }

    [Fact]
    public void Shaving_EndsOnTime_VideoNotWatchedKeepsThePanel_SkipCreditsNothing()
    {
        Start(0, () => LocalPlayerPrefs.FirstPlayShavingScene = false);
        CompleteLevel(1, 8);
        ClaimSingle();
        float _claimed = LocalPlayerPrefs.CurMoney;
        Scenes.Press(5, 5);
        Scenes.Release(5, 5);
        Scenes.Run(15.1f);
        Assert.Equal("0:00", TextOf("ShavingGameUI/Root/Text_Time"));
        Scenes.Run(1.6f);
        Assert.True(Shown("ShavingGameUI/Root/GetMoney"));
        SDKBridge.SkipVideo = true;
        ShavingScene.Instance.WatchAD();
        Scenes.Run(0.1f);
        Assert.Equal("观看完整视频获取奖励;", Toasts());
        Assert.True(Shown("ShavingGameUI/Root/GetMoney"));
        ShavingScene.Instance.Skip();
        Assert.Equal(_claimed, LocalPlayerPrefs.CurMoney);
        Assert.Equal(2, GameManager.Instance.curLevel);
    }

    [Fact]
    public void CheckIn_Day1_ThenDay2AfterANewDay()
    {
        Start();
        var _ui = Ui<ClockInUI>();
        Ui<MainUI>().ShowClockinUI();
        Assert.Equal("今天已收集0个通关红包", TextOf("ClockInUI/Root/Text_TodayAD"));
        _ui.ClickBtn(1);
        Assert.Equal("收集1个通关红包即可打卡;", Toasts());
        LocalPlayerPrefs.TodayWatchADCount = 1;
        _ui.ClickBtn(1);
        Assert.Equal(1, LocalPlayerPrefs.ClockInDays);
        Assert.True(Shown("ClockInUI/Root/Btns/Day1/Image_ClockOK"));
        Assert.Equal("1", TextOf("ClockInUI/Root/Text_Days1"));
        Assert.Contains("1027:0", SDKBridge.Logs);
        _ui.ClickBtn(2);
        Assert.Equal("请明天再打卡;", Toasts());

        LocalPlayerPrefs.LogInTime = DateTime.Today.AddMinutes(-1).Ticks;
        _ui.ShowUI();
        Assert.Equal("今天已收集0个通关红包", TextOf("ClockInUI/Root/Text_TodayAD"));
        _ui.ClickBtn(2);
        Assert.Equal("收集3个通关红包即可打卡;", Toasts());
        LocalPlayerPrefs.TodayWatchADCount = 3;
        _ui.ClickBtn(1);
        _ui.ClickBtn(3);
        Assert.Equal("", Toasts());
        _ui.ClickBtn(5);
        Assert.Equal("连续签到5天，可直接提现1元;", Toasts());
        Assert.Equal(1, LocalPlayerPrefs.ClockInDays);
        _ui.ClickBtn(2);
        Assert.Equal(2, LocalPlayerPrefs.ClockInDays);
        Assert.True(Shown("ClockInUI/Root/Btns/Day2/Image_ClockOK"));
    }

    [Fact]
    public void Withdrawal_BindThenWithdrawTheNextTier_Records()
    {
        Start(0, () =>
        {
            LocalPlayerPrefs.CurMoney = 1;
            LocalPlayerPrefs.ClockInDays = 2;
            LocalPlayerPrefs.TodayWatchADCount = 1;
        });
        var _ui = Ui<DrawalUI>();
        _ui.ShowUI();
        Assert.Equal("去绑定", TextOf("DrawalUI/Root/Text_Bind"));
        Assert.False(Shown("DrawalUI/Root/TiaoJian"));
        _ui.ClickMoneyBtn(0);
        Assert.Equal("连续1天领取1个过关红包", TextOf("DrawalUI/Root/TiaoJian/Text_ClockDay"));
        Assert.Same(Find("DrawalUI/Root/MoneyBtns/Btn0").GetComponent<Button>(), Selectable.current);
        _ui.ClickTiXianBtn();
        Assert.Equal("请先阅读并同意结算协议;", Toasts());
        Find("DrawalUI/Root/Toggle_Agree").GetComponent<Toggle>().isOn = true;
        _ui.ClickTiXianBtn();
        Assert.Equal("请先绑定微信;", Toasts());
        _ui.ClickBindBtn();
        Scenes.Run(0.1f);
        Assert.StartsWith("o", LocalPlayerPrefs.WeChatOpenID);
        Assert.Equal("已绑定", TextOf("DrawalUI/Root/Text_Bind"));

        _ui.ClickTiXianBtn();
        Scenes.Run(0.1f);
        Assert.Equal(0.7f, LocalPlayerPrefs.CurMoney, 4);
        Assert.Equal("￥0.70", TextOf("MainUI/Root/Text_Money"));
        Assert.Equal("￥0.70", TextOf("DrawalUI/Root/Text_Money"));
        Assert.Equal(30, SDKBridge.Records[0][1]);
        Assert.Contains("1028:0.3", SDKBridge.Logs);
        Assert.Equal(0, LocalPlayerPrefs.TiXianBtn);
        Assert.False(Find("DrawalUI/Root/MoneyBtns/Btn0").GetComponent<Button>().interactable);
        Assert.True(Find("DrawalUI/Root/MoneyBtns/Btn1").GetComponent<Button>().interactable);
        Assert.Equal("连续5天领取3个过关红包", TextOf("DrawalUI/Root/TiaoJian/Text_ClockDay"));

        SDKBridge.Records.Insert(0, new[] { 2, 100, 1767268800 });
        _ui.ClickTiXianRecord();
        Scenes.Run(0.1f);
        var _content = Find("DrawalUI/Root/Records/Content");
        Assert.Equal(2, _content.childCount);
        Assert.Equal("0.30元", _content.GetChild(0).Find("Money").GetComponent<Text>().text);
        Assert.Equal("1.00元", _content.GetChild(1).Find("Money").GetComponent<Text>().text);
        Assert.Equal("申请时间：2026-1-1", _content.GetChild(1).Find("Time").GetComponent<Text>().text);
    }

    [Fact]
    public void Withdrawal_ConditionsNotMet_NotBound_SdkRefuses()
    {
        Start();
        var _ui = Ui<DrawalUI>();
        _ui.ShowUI();
        Find("DrawalUI/Root/Toggle_Agree").GetComponent<Toggle>().isOn = true;
        _ui.ClickTiXianBtn();
        _ui.ClickTiXianRecord();
        Assert.Equal("提现条件未完成;请先绑定账号;", Toasts());

        LocalPlayerPrefs.ClockInDays = 1;
        LocalPlayerPrefs.TodayWatchADCount = 1;
        LocalPlayerPrefs.WeChatOpenID = "o1";
        _ui.ShowUI();
        _ui.ClickMoneyBtn(0);
        Find("DrawalUI/Root/Toggle_Agree").GetComponent<Toggle>().isOn = true;
        SDKBridge.RefuseTiXian = true;
        _ui.ClickTiXianBtn();
        Scenes.Run(0.1f);
        Assert.Equal("正在提现中...;今天提现额度已满，请明天尽早尝试;", Toasts());
        Assert.Equal(0, LocalPlayerPrefs.CurMoney);
        Assert.Equal(-1, LocalPlayerPrefs.TiXianBtn);
    }

    [Fact]
    public void LuckyDraw_RoundCountdown_VideoCounts_GuideOnceADay_NewRoundResets()
    {
        Start();
        var _ui = Ui<LucyDrawUI>();
        Ui<MainUI>().ShowDrawUI();
        Assert.True(Shown("LucyDrawUI/Root/Teach"));
        Scenes.Run(0.1f);
        Assert.EndsWith("***", TextOf("LucyDrawUI/Root/Text_Name1"));
        Assert.EndsWith("元红包", TextOf("LucyDrawUI/Root/Text_Money2"));
        Assert.StartsWith("23:59:", TextOf("LucyDrawUI/Root/Btns/Btn0/Text_Time"));
        string _name = TextOf("LucyDrawUI/Root/Text_Name1");
        _ui.WatchAD(2);
        Scenes.Run(1.1f);
        Assert.Equal("已参与次数：1", TextOf("LucyDrawUI/Root/Btns/Btn2/Text_PriNum"));
        Assert.NotEqual(_name, TextOf("LucyDrawUI/Root/Text_Name1"));
        Assert.False(Shown("LucyDrawUI/Root/Teach"));
        Assert.True(Shown("LucyDrawUI/Root/Tips"));
        Assert.Equal(new[] { 0, 0, 1, 0 }, JObject.Parse(LocalPlayerPrefs.DrawData)["watchCount"].ToObject<int[]>());
        SDKBridge.SkipVideo = true;
        _ui.WatchAD(0);
        Scenes.Run(0.1f);
        Assert.Equal("观看完整视频参与抽奖;", Toasts());

        LucyDrawUI.Hide();
        _ui.ShowUI();
        Assert.False(Shown("LucyDrawUI/Root/Teach"));
        LucyDrawUI.Hide();
        var _data = JObject.Parse(LocalPlayerPrefs.DrawData);
        _data["kaiJiangTime"] = DateTime.Now.AddHours(-24).Ticks.ToString();
        _data["loginTime"] = DateTime.Today.AddMinutes(-1).Ticks.ToString();
        LocalPlayerPrefs.DrawData = _data.ToString();
        _ui.ShowUI();
        Scenes.Run(0.1f);
        Assert.Equal("已参与次数：0", TextOf("LucyDrawUI/Root/Btns/Btn2/Text_PriNum"));
        Assert.True(Shown("LucyDrawUI/Root/Teach"));
    }

    [Fact]
    public void Options_CodeKept_MuteAndUnmute_Share_Invite_Banner()
    {
        Start(0, () => LocalPlayerPrefs.CurMoney = 1.5f);
        Ui<MainUI>().ShowOptionUI();
        var _ui = Ui<OptionUI>();
        Assert.Equal("1.0.0", TextOf("OptionUI/Root/Text_Version"));
        Assert.Equal("1.50", TextOf("OptionUI/Root/Text_Money"));
        Assert.Equal("ID：" + SDKBridge.RoleID, TextOf("OptionUI/Root/Text_ID"));
        Assert.True(SDKBridge.BannerShown);
        string _code = TextOf("OptionUI/Root/Text_Code");
        _ui.ShowUI();
        Assert.Equal(_code, TextOf("OptionUI/Root/Text_Code"));
        Assert.Equal("我的邀请码:" + LocalPlayerPrefs.YaoQingMa, TextOf("OptionUI/Root/Text_MyCode"));

        var _source = Find("SoundManager").GetComponent<AudioSource>();
        _source.lastPlayed = null;
        _ui.SetCanSound(true);
        SoundManager.PlaySound(SoundManager.Money);
        Assert.Null(_source.lastPlayed);
        _ui.SetCanSound(false);
        SoundManager.PlaySound(SoundManager.Money);
        Assert.Equal("Money", _source.lastPlayed.name);

        _ui.ClickShareBtn();
        Assert.Contains("SDK: WeChatShare", Log.ToString());
        _ui.SendYaoQingMa();
        Assert.True(Shown("ThrowRedPacketUI/Root"));
        OptionUI.Hide();
        Assert.False(Shown("OptionUI/Root"));
        Assert.False(SDKBridge.BannerShown);
    }

    [Fact]
    public void MainScreen_MoneyAndLevelBar_OpensCheckInOptionsDraw()
    {
        Start(0, () =>
        {
            LocalPlayerPrefs.CurMoney = 2.5f;
            LocalPlayerPrefs.HighestLevel = 3;
        });
        var _main = Ui<MainUI>();
        Assert.True(Shown("MainUI/Root"));
        Assert.Equal("￥2.50", TextOf("MainUI/Root/Text_Money"));
        Assert.Equal("3/1024", TextOf("MainUI/Root/LevelProgress/Fill/Text_level"));
        _main.ShowClockinUI();
        _main.ShowOptionUI();
        _main.ShowDrawUI();
        Assert.True(Shown("ClockInUI/Root") && Shown("OptionUI/Root") && Shown("LucyDrawUI/Root"));
        LocalPlayerPrefs.HighestLevel = 1025;
        MainUI.RefreshLevelProgress();
        Assert.False(Shown("MainUI/Root/LevelProgress"));
    }

    [Fact]
    public void ThrowGuide_TwoLockedPagesOnTheFirstStartOnly()
    {
        Start();
        Assert.True(Shown("UI/ThrowSceneGuide/Teach1"));
        Click();
        Assert.True(Shown("UI/ThrowSceneGuide/Teach1"));
        Scenes.Run(1.2f);
        Click();
        Assert.False(Shown("UI/ThrowSceneGuide/Teach1"));
        Assert.True(Shown("UI/ThrowSceneGuide/Teach2"));
        Click();
        Assert.True(Shown("UI/ThrowSceneGuide/Teach2"));
        Scenes.Run(1);
        Assert.False(LocalPlayerPrefs.FirstPlayThrowScene);
        Click();
        Assert.False(Shown("UI/ThrowSceneGuide/Teach2"));

        Start(0, () => LocalPlayerPrefs.FirstPlayThrowScene = false);
        Assert.False(Shown("UI/ThrowSceneGuide/Teach1"));
    }

    [Fact]
    public void SdkAnswerReachesTheWaitingCallback_AMissingMethodGivesMinusOne()
    {
        Start();
        bool? _watched = null;
        SDKManager.ShowVideo((_w) => _watched = _w);
        GameObject.Find("AndroidUnityMessege").SendMessage("AndroidToUnity", "{\"msgType\":\"ShowVideo\",\"args\":[\"False\"]}");
        Assert.False(_watched);
        Assert.Equal(-1, AndroidUnityMessege.SendReturn<int>("NoSuchMethod"));
        Assert.Contains("NoSuchMethodError: NoSuchMethod", Log.ToString());
    }

    [Fact]
    public void SceneHelpers_LogBanner_HideInWhitePackage_EffectAndToastHide()
    {
        Start(1);
        Assert.False(Shown("MainUI/Root/Btn_Draw"));
        Find("MainUI/Root/Btn_ClockIn").GetComponent<Button>().onClick.Invoke();
        Assert.Contains("2003:", SDKBridge.Logs);
        ThrowRedPacketUI.Show();
        SDKManager.ShowBanner();
        UnityPlayer.Frame();
        Find("ThrowRedPacketUI/Root/Btn_Exit").GetComponent<Button>().onClick.Invoke();
        Assert.False(SDKBridge.BannerShown);

        var _effect = SheepShowUpEffects.Get();
        _effect.SetActive(true);
        Scenes.Run(0.5f);
        Assert.True(_effect.gameObject.activeSelf);
        Scenes.Run(0.6f);
        Assert.False(_effect.gameObject.activeSelf);
        ToastManager.Show("测试");
        Assert.True(Shown("ToastManager/Text"));
        Assert.Equal("测试", TextOf("ToastManager/Text"));
        Scenes.Run(2.1f);
        Assert.False(Shown("ToastManager/Text"));
    }
}

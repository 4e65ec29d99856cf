using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using com.jaltevo.MiniGameSheep;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from fresh prefs and a fresh scene, as example/ builds them, with the game-server
/// stand-in on a free port; reads what the game shows.
/// </summary>
static class TestGame
{
    static readonly string sServerUrl = StartServer();
    public static StringWriter Log;

    static int FreePort()
    {
        var _probe = new TcpListener(IPAddress.Loopback, 0);
        _probe.Start();
        int _port = ((IPEndPoint)_probe.LocalEndpoint).Port;
        _probe.Stop();
        return _port;
    }

    static string StartServer()
    {
        string _url = $"http://localhost:{FreePort()}/";
        GameServer.Start(_url, Scenes.ConfigPath);
        return _url;
    }

    /// <summary>An address on this machine where no server listens.</summary>
    public static string DeadUrl() { return $"http://localhost:{FreePort()}/"; }

    /// <summary>Forgets the stand-ins' state and what the game keeps in statics between scenes.</summary>
    public static void Reset(bool _useLocalConfig = false)
    {
        UnityPlayer.Reset();
        SDKBridge.Reset();
        ConfigData.ConfigLoaded = false;
        ThrowRedPacketUI.SusCallBack = ThrowRedPacketUI.FailCallBack = null;
        WebStaticData.roleID = 0;
        foreach (var _type in new[] { typeof(Singleton<SheepManager>), typeof(Singleton<EventMgr>) })
            _type.GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        WebRequest.ServerUrl = sServerUrl;
        Log = new StringWriter();
        Console.SetOut(Log);
        Scenes.Register(_useLocalConfig);
    }

    /// <summary>From Loading to GameScene playing level 0; _prefs runs before the game starts.</summary>
    public static void Start(int _whitePack = 0, Action _prefs = null)
    {
        Reset();
        _prefs?.Invoke();
        SceneManager.LoadScene("Loading");
        Assert.True(Scenes.RunUntil(() => ConfigData.ConfigLoaded, 10));
        ConfigData.Config.gameConfig.WhitePack = _whitePack;
        Assert.True(Scenes.RunUntil(() => GameObject.Find("GameManager") != null && GameManager.Instance.gameState == GameManager.GameState.Playing, 5));
    }

    public static Transform Find(string _path)
    {
        int _slash = _path.IndexOf('/');
        var _root = GameObject.Find(_slash < 0 ? _path : _path.Substring(0, _slash)).transform;
        return _slash < 0 ? _root : _root.Find(_path.Substring(_slash + 1));
    }

    public static bool Shown(string _path) { return Find(_path).gameObject.activeInHierarchy; }
    public static string TextOf(string _path) { return Find(_path).GetComponent<Text>().text; }
    public static T Ui<T>() where T : Component { return GameObject.Find(typeof(T).Name).GetComponent<T>(); }
    public static T Get<T>(object _obj, string _field) { return (T)_obj.GetType().GetField(_field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_obj); }

    /// <summary>The toasts since the last call.</summary>
    public static string Toasts()
    {
        string _toasts = "";
        foreach (var _line in Log.ToString().Split('\n'))
            if (_line.StartsWith("Toast: ")) _toasts += _line.Substring(7).Trim() + ";";
        Log.GetStringBuilder().Clear();
        return _toasts;
    }

    /// <summary>The numbers of the sheep on the field, by their labels.</summary>
    public static string Numbers()
    {
        var _numbers = new System.Collections.Generic.List<int>();
        foreach (Transform _label in Find("UI/SheepNum"))
            if (_label.gameObject.activeSelf) _numbers.Add(int.Parse(_label.GetComponent<Text>().text));
        _numbers.Sort();
        return string.Join(" ", _numbers);
    }

    /// <summary>A sheep thrown with that number at that x, as Man throws it.</summary>
    public static Sheep Throw(int _num, float _x)
    {
        var _sheep = SheepManager.GetSheep();
        _sheep.Show(_num, _x);
        return _sheep;
    }

    /// <summary>Plays up to _level, merges two sheep of _half into its target, waits for the panel.</summary>
    public static void CompleteLevel(int _level, int _half)
    {
        while (GameManager.Instance.curLevel < _level) GameManager.Instance.LevelUp();
        Throw(_half, 0);
        Scenes.Run(1);
        Throw(_half, 0);
        Assert.True(Scenes.RunUntil(() => Shown("ThrowRedPacketUI/Root"), 10));
    }

    public static void ClaimSingle()
    {
        Ui<ThrowRedPacketUI>().ClickGetBtn();
        Scenes.Run(0.1f);
        Ui<ThrowRedPacketUI>().ClickSingleGet();
        Scenes.Run(0.1f);
    }

    /// <summary>A press that begins and ends, away from the pad.</summary>
    public static void Click()
    {
        Input.Touch(new Vector3(5, 5, 0));
        UnityPlayer.Frame();
        Input.touchCount = 0;
    }
}

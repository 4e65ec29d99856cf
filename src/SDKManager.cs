/*
 * Sends named calls to the Android side through AndroidUnityMessege. Calls that expect an answer
 * leave a callback under the method name until a message of that type comes back. The static
 * constructor hooks OnMessage to the listener before the first call goes out. Answers arrive as
 * string lists, which each wrapper parses, with bool.Parse or as JSON int arrays, before calling
 * the caller's code.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Calls into the Android SDK by method name through AndroidUnityMessege; an answer comes back with the
/// call's name as msgType and goes to that call's callback.
/// </summary>
public static class SDKManager
{
    /// <summary>
    /// There is one slot per method name: a second Call before the answer replaces the first
    /// callback, and only the later one runs.
    /// </summary>
    static Dictionary<string, Action<List<string>>> mCallBacks = new Dictionary<string, Action<List<string>>>();

    static SDKManager()
    {
        AndroidUnityMessege.Listener += OnMessage;
    }

    static void OnMessage(AndroidUnityMessege.MessgeData _data)
    {
        Action<List<string>> _callBack;
        if (mCallBacks.TryGetValue(_data.msgType, out _callBack))
        {
            // The callback is removed before it runs, so each answer is used once. A second answer
            // of the same type with no new Call is dropped, and a callback may Call the same
            // method again.
            mCallBacks.Remove(_data.msgType);
            _callBack(_data.args);
        }
    }

    static void Call(string _methodName, Action<List<string>> _callBack, params object[] _args)
    {
        mCallBacks[_methodName] = _callBack;
        AndroidUnityMessege.Send(_methodName, _args);
    }

    public static void Login()
    {
        // Login is the one synchronous call: SendReturn gives the role id at once.
        WebStaticData.roleID = AndroidUnityMessege.SendReturn<int>("Login");
    }

    public static void ActionLog(int _id, string _arg = "")
    {
        AndroidUnityMessege.Send("ActionLog", _id, _arg);
    }

    public static void ShowBanner()
    {
        AndroidUnityMessege.Send("ShowBanner");
    }

    public static void HideBanner()
    {
        AndroidUnityMessege.Send("HideBanner");
    }

    public static void ShowVideo(Action<bool> _watched)
    {
        Call("ShowVideo", (_args) => _watched(bool.Parse(_args[0])));
    }

    public static void LoginWeChat(Action _callBack)
    {
        Call("LoginWeChat", (_args) =>
        {
            LocalPlayerPrefs.WeChatOpenID = _args[0];
            _callBack();
        });
    }

    public static void WeChatShare()
    {
        AndroidUnityMessege.Send("WeChatShare");
    }

    public static void CanTixian(Action<bool> _callBack)
    {
        Call("CanTixian", (_args) => _callBack(bool.Parse(_args[0])));
    }

    public static void TiXian(int _fen, Action<bool> _callBack)
    {
        Call("TiXian", (_args) => _callBack(bool.Parse(_args[0])), _fen);
    }

    /// <summary>
    /// Each record is [id, fen, unix seconds].
    /// </summary>
    public static void TiXianJiLu(Action<List<int[]>> _callBack)
    {
        // Each answer string is one JSON array, turned into an int[] in the same order.
        Call("TiXianJiLu", (_args) => _callBack(_args.ConvertAll(JsonConvert.DeserializeObject<int[]>)));
    }
}

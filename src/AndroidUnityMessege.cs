/*
 * Bridges Unity and an Android Java class in both directions. Awake binds a static
 * AndroidJavaClass handle, and Send and SendReturn call static Java methods through it. Incoming
 * messages arrive as JSON strings on AndroidToUnity, are deserialized into MessgeData and handed
 * to the static Listener. Awake must have run before any Send or SendReturn call, because
 * JavaClass is null until then.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class AndroidUnityMessege : MonoBehaviourStaticSingleton<AndroidUnityMessege>
{
    public class MessgeData
    {
        public string msgType;
        public List<string> args;
    }
    /// <summary>
    /// Static subscriber for incoming messages. While it is null, incoming JSON is only logged and
    /// never parsed.
    /// </summary>
    public static System.Action<MessgeData> Listener;
    
    static AndroidJavaClass JavaClass;
    protected override void Awake()
    {
        base.Awake();
        JavaClass = new AndroidJavaClass("com.jaltevo.MiniGameSheep.SDKBridge");
    }
    public void AndroidToUnity(string _str)
    {
        Debug.Log("来自安卓:" + _str);
        if (Listener != null)
        {
            MessgeData data = JsonConvert.DeserializeObject<MessgeData>(_str);
            Listener.Invoke(data);
        }

    }

    public static T SendReturn<T>(string _methodName, params object[] _args)
    {
        try
        {
            // Any exception from the Java call is logged and swallowed, and the caller gets the
            // fallback value below instead.
            return JavaClass.CallStatic<T>(_methodName, _args);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }

        // The fallback is a boxed int -1, so this cast succeeds only when T is int or object.
        return (T)(object)-1;
    }
    public static void Send(string _methodName, params object[] _args)
    {
        try
        {
            // Exceptions from the Java call are logged and not rethrown, so callers cannot tell
            // whether the call failed.
            JavaClass.CallStatic(_methodName, _args);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }
}

using System;
using System.Net.Http;
using UnityEngine;

/// <summary>
/// Requests to the game server. Its address is the setting GAME_SERVER_URL, this machine by default.
/// </summary>
public static class WebRequest
{
    public static string ServerUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://localhost:5080/";
    static HttpClient mClient = new HttpClient();

    /// <summary>
    /// The config JSON goes to _callBack; a failure is logged and _callBack is not called.
    /// </summary>
    public static async void GetGameConfig(Action<string> _callBack)
    {
        string _json;
        try
        {
            _json = await mClient.GetStringAsync(ServerUrl + "game_config");
        }
        catch (Exception e)
        {
            Debug.LogError("获取配置失败:" + e.Message);
            return;
        }
        _callBack(_json);
    }
}

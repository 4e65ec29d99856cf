// The start: runs the game-server stand-in, loads the Loading scene, runs frames (60 a second) until
// GameScene plays, then throws at each screen x given on the command line and prints what came of it.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] _args)
    {
        // GameServer.Start gets the server address and the same config path the Loading scene
        // reads; the handle it returns is kept for the Stop call at the end.
        var _server = GameServer.Start(WebRequest.ServerUrl, Scenes.ConfigPath);
        Scenes.Register();
        // With RealTime on, each frame sleeps 16 ms, so the server has real seconds in which to
        // answer.
        Scenes.RealTime = true;
        SceneManager.LoadScene("Loading");
        // Waits while GameManager is missing or not yet Playing, for up to 10 s of frames and 10 s
        // of clock, and exits with 1 if it never plays.
        if (!Scenes.RunUntil(() => GameManager.Instance != null && GameManager.Instance.gameState == GameManager.GameState.Playing, 10))
        {
            Console.WriteLine("GameScene did not start");
            return 1;
        }
        var _num = GameObject.Find("Man").transform.Find("Num").GetComponent<TextMesh>();
        foreach (var _arg in _args)
        {
            // Invariant culture makes "1.5" parse the same on any locale; an argument that is not
            // a number throws here.
            float _x = float.Parse(_arg, CultureInfo.InvariantCulture);
            Console.WriteLine($"== throw {_num.text} at screen x {_x}");
            // One throw: press, hold for 0.05 s (3 frames), release at the same point, then run 1
            // s (60 frames) for it to play out. The y coordinate stays at 600.
            Scenes.Press(_x, 600);
            Scenes.Run(0.05f);
            Scenes.Release(_x, 600);
            Scenes.Run(1f);
            Console.WriteLine("== sheep on the field: " + Field());
            if (GameManager.Instance.gameState == GameManager.GameState.Complete)
            {
                // Child 0 of ThrowRedPacketUI is its Root, which the panel shows once the level is
                // won.
                Scenes.RunUntil(() => GameObject.Find("ThrowRedPacketUI").transform.GetChild(0).gameObject.activeSelf, 10);
                Console.WriteLine("== level complete");
            }
        }
        Console.WriteLine("level: " + GameManager.Instance.curLevel);
        Console.WriteLine("target: " + GameObject.Find("Target_3DText").GetComponent<TextMesh>().text);
        Console.WriteLine("money: " + LocalPlayerPrefs.CurMoney.ToString("f2"));
        Console.WriteLine("sheep on the field: " + Field());
        _server.Stop();
        return 0;
    }

    /// <summary>The numbers on the sheep's labels.</summary>
    static string Field()
    {
        string _sheep = "";
        // Only shown labels count, each followed by a space, so an empty field gives "".
        foreach (Transform _label in GameObject.Find("SheepNum").transform)
            if (_label.gameObject.activeSelf) _sheep += _label.GetComponent<UnityEngine.UI.Text>().text + " ";
        return _sheep;
    }
}

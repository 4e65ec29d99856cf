// Stand-in for the Android SDK class com.jaltevo.MiniGameSheep.SDKBridge (ads, analytics, WeChat sign-in
// and share, withdrawals) that AndroidJavaClass reaches: not the project's code. It answers as the Android
// side does, with a JSON {msgType, args} sent to the AndroidUnityMessege object's AndroidToUnity.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace com.jaltevo.MiniGameSheep
{
    public static class SDKBridge
    {
        /// <summary>What a test says: the next videos are skipped; withdrawals are refused.</summary>
        public static bool SkipVideo, RefuseTiXian;
        public static bool BannerShown;
        /// <summary>Every ActionLog call, as "id:arg".</summary>
        public static List<string> Logs = new List<string>();
        /// <summary>Withdrawals, each [id, fen, unix seconds].</summary>
        public static List<int[]> Records = new List<int[]>();
        public static readonly int RoleID = new System.Random().Next(100000, 1000000);

        public static void Reset()
        {
            SkipVideo = RefuseTiXian = BannerShown = false;
            Logs.Clear();
            Records.Clear();
        }

        static void Print(string _call) { Console.WriteLine("SDK: " + _call); }

        static void Answer(string _msgType, params string[] _args)
        {
            UnityPlayer.UnitySendMessage("AndroidUnityMessege", "AndroidToUnity", JsonConvert.SerializeObject(new { msgType = _msgType, args = _args }));
        }

        public static int Login() { Print("Login " + RoleID); return RoleID; }

        public static void ActionLog(int id, string arg)
        {
            Logs.Add(id + ":" + arg);
            Print("ActionLog " + id + " " + arg);
        }

        public static void ShowBanner() { BannerShown = true; Print("ShowBanner"); }
        public static void HideBanner() { BannerShown = false; Print("HideBanner"); }
        public static void WeChatShare() { Print("WeChatShare"); }

        public static void ShowVideo()
        {
            Print("ShowVideo " + (SkipVideo ? "skipped" : "watched"));
            Answer("ShowVideo", (!SkipVideo).ToString());
        }

        public static void LoginWeChat()
        {
            Print("LoginWeChat");
            Answer("LoginWeChat", "o" + Guid.NewGuid().ToString("N").Substring(0, 20));
        }

        public static void CanTixian() { Print("CanTixian"); Answer("CanTixian", true.ToString()); }

        public static void TiXian(int fen)
        {
            Print("TiXian " + fen + (RefuseTiXian ? " refused" : ""));
            if (!RefuseTiXian) Records.Add(new[] { Records.Count + 1, fen, (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
            Answer("TiXian", (!RefuseTiXian).ToString());
        }

        public static void TiXianJiLu()
        {
            Print("TiXianJiLu");
            Answer("TiXianJiLu", Records.ConvertAll(_r => JsonConvert.SerializeObject(_r)).ToArray());
        }
    }
}

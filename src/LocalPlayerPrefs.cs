/*
 * Each property reads and writes one PlayerPrefs key of its own name, and falls back to its
 * first-run value when the key is absent. Bools are stored as the int 1 or 0, and the check-in
 * time as a decimal string, since PlayerPrefs has no long.
 */
using UnityEngine;

/// <summary>
/// The player's saved data, over PlayerPrefs, with its first-run values.
/// </summary>
public static class LocalPlayerPrefs
{
    static bool GetBool(string _key, bool _default)
    {
        // Only a stored 1 reads as true, so a stored 2 gives false even when the default is true.
        return PlayerPrefs.GetInt(_key, _default ? 1 : 0) == 1;
    }

    static void SetBool(string _key, bool _value)
    {
        PlayerPrefs.SetInt(_key, _value ? 1 : 0);
    }

    public static float CurMoney
    {
        // Money is a float that starts at 0; Program prints it with two decimals.
        get { return PlayerPrefs.GetFloat("CurMoney", 0); }
        set { PlayerPrefs.SetFloat("CurMoney", value); }
    }

    public static int HighestLevel
    {
        get { return PlayerPrefs.GetInt("HighestLevel", 0); }
        set { PlayerPrefs.SetInt("HighestLevel", value); }
    }

    public static bool FirstPlayThrowScene
    {
        get { return GetBool("FirstPlayThrowScene", true); }
        set { SetBool("FirstPlayThrowScene", value); }
    }

    public static bool FirstPlayShavingScene
    {
        get { return GetBool("FirstPlayShavingScene", true); }
        set { SetBool("FirstPlayShavingScene", value); }
    }

    public static bool CanSound
    {
        get { return GetBool("CanSound", true); }
        set { SetBool("CanSound", value); }
    }

    /// <summary>
    /// DateTime ticks of the day's first check-in visit; -1 before the first.
    /// </summary>
    public static long LogInTime
    {
        // The default "-1" parses to -1; a stored string that is not a whole number makes
        // long.Parse throw on every read.
        get { return long.Parse(PlayerPrefs.GetString("LogInTime", "-1")); }
        set { PlayerPrefs.SetString("LogInTime", value.ToString()); }
    }

    /// <summary>
    /// Stage red packets claimed today.
    /// </summary>
    public static int TodayWatchADCount
    {
        get { return PlayerPrefs.GetInt("TodayWatchADCount", 0); }
        set { PlayerPrefs.SetInt("TodayWatchADCount", value); }
    }

    public static bool TodayClockIn
    {
        get { return GetBool("TodayClockIn", false); }
        set { SetBool("TodayClockIn", value); }
    }

    public static int ClockInDays
    {
        get { return PlayerPrefs.GetInt("ClockInDays", 0); }
        set { PlayerPrefs.SetInt("ClockInDays", value); }
    }

    public static string WeChatOpenID
    {
        get { return PlayerPrefs.GetString("WeChatOpenID", ""); }
        set { PlayerPrefs.SetString("WeChatOpenID", value); }
    }

    /// <summary>
    /// The last withdrawn tier; -1 before the first.
    /// </summary>
    public static int TiXianBtn
    {
        // -1 means no tier has been withdrawn yet, so 0 already names the first tier.
        get { return PlayerPrefs.GetInt("TiXianBtn", -1); }
        set { PlayerPrefs.SetInt("TiXianBtn", value); }
    }

    public static string YaoQingMa
    {
        get { return PlayerPrefs.GetString("YaoQingMa", ""); }
        set { PlayerPrefs.SetString("YaoQingMa", value); }
    }

    public static string DrawData
    {
        // With no saved draws, an empty JSON object is returned, not an empty string.
        get { return PlayerPrefs.GetString("DrawData", "{}"); }
        set { PlayerPrefs.SetString("DrawData", value); }
    }
}

/// <summary>
/// Log ids for SDKManager.ActionLog.
/// </summary>
public static class EventID
{
    public const int Act_001_Jump_in = 1001;
    public const int Act_009 = 1009;
    public const int Act_009_in = 2009;
    public const int Act_019_1 = 2019;
}

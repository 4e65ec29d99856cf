public class Const
{
    /// <summary>
    /// Button log ids, cast to int for SDKManager.ActionLog.
    /// </summary>
    public enum cateBtnClickType
    {
        BtnClockIn1 = 1026,
        BtnClockIn2,
        BtnTixian,
    }
}

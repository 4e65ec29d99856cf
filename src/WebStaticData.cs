/// <summary>
/// Data from the servers: the player's id, set by SDKManager.Login.
/// </summary>
public class WebStaticData
{
    public static int roleID;
}

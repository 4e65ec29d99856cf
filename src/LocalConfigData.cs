/*
 * Plain property bags for the game configuration: game_config_Class groups one GameConfig with
 * lists of PointLay and Level entries. In the shown code only GameConfig is read: SynRedPacket is
 * compared against Random.Range(0, 100) as a percent, and DailyPunch against today's ad count.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏设置
/// </summary>
public class game_config_Class
{
    public GameConfig gameConfig {set;get;}
    public List<PointLay> pointLay { get; set; }
    public List<Level> level { get; set; }
}
/// <summary>
/// 游戏设置
/// </summary>
public class GameConfig
{
    public float drawTime { set; get; }
    public float SynRedPacket { set; get; }//合成概率
    public float EventPage { set; get; }
    public float DailyPunch { set; get; }
    public int WhitePack { set; get; }
    public float FirstPunch { set; get; }

}

public class PointLay
{
    public int id { set; get; }
    public string ponitText { set; get; }
}

public class Level
{
    public int level { set; get; }
    public int maxNum { set; get; }
    public int target { set; get; }
    public float RedPacketMin { set; get; }
    public float RedPacketMax { set; get; }
}

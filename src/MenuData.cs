/*
 * Holds shared menu constants: length bounds for nicknames, usernames, passwords and chat, the
 * BUY_ values, chain hint window types, resource icon names, settings file names and the tower box
 * table. Every member is a constant or static readonly, so no instance state is involved.
 */
using UnityEngine;


public class MenuData
{
    #region 基础参数定义
    public const int MAIN_MINNICKNAME = 2;
    public const int MAIN_MAXNICKNAME = 10;

    public const int MAIN_MINUSERNAME = 6;
    public const int MAIN_MAXUSERNAME = 16;

    public const int MAIN_MINUSERPSW = 8;
    public const int MAIN_MAXUSERPSW = 16;

    public const int MAIN_MINCHATLENGTH = 1;
    public const int MAIN_MAXCHATLENGTH = 55;

    public const string MAIN_DAILYRANKREWARD = "21:00";

    public const int BUY_SLOT = 50;

    public const int BUY_REFRESHARENA = 50;

    public const int BUY_BUYARENAWAITTIME = 50;

    public const int CHAINTYPE_CHAIN = 0; //链牌提示窗类型
    public const int CHAINTYPE_LEVELUP = 1;//升级牌提示类型
    public const int CHAINTYPE_BUFF = 2;//buff牌提示类型
    #endregion

    #region 资源名称的引用
    /// <summary>
    /// Read by position; entry 0 is empty, and "PvPToken" sits at two positions, so both map to the
    /// same name.
    /// </summary>
    public static readonly string[] ResName = new string[] { string.Empty, "Money", "RMB", "icon_rmb", "expIcon", "phy", "PvPToken", "Wine", "PvPToken", "TowerToken" };
    public static readonly string ExpName = "expIcon";
    #endregion

    #region 关于设置
    public static readonly string SOUNDON = "sound.dat";
    public static readonly string MUSICON = "MUSIC.dat";
    #endregion

    public static readonly string[] towerBoxName = new string[]
    {"0","0","3","1","1","3","2","2","3","4","4","5","6","6","7"}; 
    public static readonly string CHANNEL_ALL = "all";
}

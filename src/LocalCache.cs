/*
 * Process-wide static store for client-side game data: the logged-in gamer, the server group,
 * ladder rankings, mail, announcements, campaign entries, special activities and chat.
 */
using System.Collections.Generic;
using COTK.Game;
using CYMEZO.Game;
using COTK.Models;

public static class LocalCache
{
    /// <summary>
    /// Stays null until it is set elsewhere; Update in ClientModule treats a non-null Gamer as
    /// proof of a completed login.
    /// </summary>
    public static LocalGamer Gamer;        //自己
    public static ServerInfo Server = new ServerInfo(); //服务器组
    public static int serverID;
    public static BattleData battleData;

    //排行榜数据
    public static List<LevelLadder>             LevelLadderList     = new List<LevelLadder>();
    public static List<StrengthLadder>          StrengthLadderList  = new List<StrengthLadder>();
    public static List<ArenaGamerDisplay>       ArenaRankList       = new List<ArenaGamerDisplay>();
    /// <summary>
    /// The charge and consume ladders reuse the LevelLadder type.
    /// </summary>
    public static List<LevelLadder>             ChargeLadderList    = new List<LevelLadder>();
    public static List<LevelLadder>             ConsumeLadderList   = new List<LevelLadder>();

    //邮箱相关数据
    public static List<SystemMail> MailList = new List<SystemMail>();

    //公告
    public static List<Announcement> AnnouncementList = new List<Announcement>();

    //关卡入口信息
    public static List<CampaignEntry> CampaignEntryList = new List<CampaignEntry>();

    //特殊活动
    public static List<SpecialActivity> SpecialActivityList = new List<SpecialActivity>();

    //聊天相关数据
    public static Dictionary<string, List<ChatMessage>> ChannelMessageTable = new Dictionary<string, List<ChatMessage>>();
    /// <summary>
    /// Whispers are kept in one flat list, unlike channel messages, which are grouped under a
    /// string channel key in ChannelMessageTable.
    /// </summary>
    public static List<ChatMessage> WhisperMessageList = new List<ChatMessage>();
}

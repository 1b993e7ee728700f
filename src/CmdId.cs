/// <summary>
/// 指令号。回复与请求同号; 百位为指令组 (CmdManager.Receive 按它分发)。
/// </summary>
public static class CmdId
{
    /// <summary>请求被拒 (SC_Error)</summary>
    public const int ERROR = 1;

    // login: CS_Request(版本) / CS_Login / 空
    public const int CHECK_VERSION = 101;
    /// <summary>
    /// Replies in the 1xx range are routed by CmdManager to CmdLogin.
    /// </summary>
    public const int REGISTER = 102;
    public const int LOGIN = 103;
    /// <summary>
    /// CmdLogin.HBTest sends this with no body, and the reply clears HBState.
    /// </summary>
    public const int HEARTBEAT = 104;

    // character
    public const int CHARACTER_LIST = 201;
    /// <summary>
    /// Replies in the 2xx range go to CmdCharacter.Receive. It has no case for SET_LANGUAGE or
    /// VIP_GOLD, so those replies change nothing on receipt.
    /// </summary>
    public const int SET_LANGUAGE = 202;
    public const int PLAYER_DETAIL = 203;
    public const int PLAYER_POWER = 204;
    public const int BUY_POWER = 205;
    public const int VIP_GOLD = 206;
    public const int APPLE_KEY = 207;
    public const int LINK_ACCOUNT = 208;
    public const int ALTER_NAME = 209;
    public const int ALTER_HEAD = 210;
    /// <summary>推送: 背包全部道具 (Reward)</summary>
    public const int BAG = 211;
    /// <summary>
    /// These lists are stored in Main.data.mission and Main.data.newHandSign.
    /// </summary>
    public const int REWARD_MISSION_LIST = 212;
    public const int FRESH_MISSION_LIST = 213;

    // friendChat
    public const int MANAGE_FRIEND = 301;
    /// <summary>
    /// These three are handled in CmdFriendChat.Receive; CmdFriendChat sends only MANAGE_FRIEND.
    /// </summary>
    public const int FRIEND_LIST = 302;
    public const int FRIEND_INVITE_LIST = 303;
    public const int FRIEND_INVITE = 304;

    // mail
    public const int MAIL_LIST = 401;
    /// <summary>
    /// Mail requests carry a mail id or a list of ids, and CmdMail handles the replies.
    /// </summary>
    public const int READ_MAIL = 402;
    public const int MAIL_AWARD = 403;
    public const int MAIL_DELETE = 404;

    // chapter
    public const int PLAYER_BATTLE = 501;
    /// <summary>CS_BattleResult / SC_BattleResult</summary>
    public const int BATTLE_RESULT = 502;

    // pvp
    public const int PVP_MATCH = 601;
    /// <summary>
    /// Each PvP reply is parsed to its own message type and passed to a separate step on
    /// Main.data.readyFight.
    /// </summary>
    public const int PVP_MATCH_START = 602;
    public const int PVP_GAME_START = 603;

    // invite
    public const int INVITE = 701;

    // lottery
    public const int SPECIAL_LOTTERY = 801;
}

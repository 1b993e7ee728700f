using ProtoBuf;

/// <summary>
/// 好友; status 0 为离线 (见 DataFriends.GetFriendList)
/// </summary>
[ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
public class FriendLink
{
    public int playerid;
    public string name;
    public int iconId;
    public sbyte status;
    public sbyte type;
    public int pvppoint;
    public long lastLoginTime;
}

/*
 * A protobuf message holding a player's profile and record. protobuf-net assigns the field numbers
 * implicitly, so adding or renaming a public field can change other fields' numbers on the wire.
 */
using ProtoBuf;

/// <summary>
/// 玩家战绩; skills/items 为 "id,id|等级,等级"
/// </summary>
[ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
public class PlayerDetailInfo
{
    public int playerid;
    public string name;
    public int playerIconId;
    public int pvpPoint;
    public int pvpPointTop;
    public int pvpAllPointTop;
    public int skillCount;
    public int totalStars;
    public int itemCount;
    public int currentStage;
    public int usualSkill;
    public int totalWin;
    public int usualItem;
    public string skills;
    public string items;
}

/*
 * Protobuf fight data for a PVP player: role, combat properties, skill slots (an empty array by
 * default) and fashion id.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// PVP玩家的战斗数据
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PlayerInfo
    {
        public Role role;
        public PlayerProperties properties;
        public SkillSlot[] skills = new SkillSlot[0];
        public int fashionId;
    }
}

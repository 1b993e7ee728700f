/*
 * Protobuf message pairing a skill id with its level.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 技能与等级
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SkillInfo
    {
        public int skillId;
        public int skillLevel;
    }
}

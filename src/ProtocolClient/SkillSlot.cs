/*
 * Protobuf message wrapping one SkillInfo as a skill bar slot.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 技能栏
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SkillSlot
    {
        public SkillInfo skill;
    }
}

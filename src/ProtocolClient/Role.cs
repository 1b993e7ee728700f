/*
 * Protobuf message with an opponent's id, name, icon id, PVP points and gender, serialized from
 * public fields.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// PVP玩家的基本数据
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class Role
    {
        public int id;
        public string name;
        public int iconId;
        public int pvpPoint;
        public int gender;
    }
}

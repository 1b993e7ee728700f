/*
 * Protobuf message carrying stamina: the total, the current power and a countdown in seconds.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 体力: remainTime 为恢复下一点的秒数
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PowerInfo
    {
        public short total;
        public short power;
        public long remainTime;
    }
}

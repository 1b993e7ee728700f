/*
 * Protobuf message pairing a star count with the isGet flag.
 */
using ProtoBuf;

namespace VALBEZA
{
    /// <summary>
    /// 星级奖励档位
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RewardStar
    {
        public int starCount;
        public bool isGet;
    }
}

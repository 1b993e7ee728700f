/*
 * Protobuf message pairing an item id with a count, serialized from its public fields.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 任务奖励道具
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RewardItem
    {
        public int itemId;
        public int count;
    }
}

/*
 * Protobuf message wrapping an item array, which is empty rather than null by default.
 */
using ProtoBuf;

namespace VALBEZA
{
    /// <summary>
    /// 奖励或背包道具
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class Reward
    {
        public Item[] items = new Item[0];
    }
}

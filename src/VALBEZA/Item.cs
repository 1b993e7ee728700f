/*
 * Protobuf message of an item id and its count.
 */
using ProtoBuf;

namespace VALBEZA
{
    /// <summary>
    /// 道具与数量
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class Item
    {
        public int id;
        public int count;
    }
}

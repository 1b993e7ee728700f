/*
 * Protobuf message pairing a long id with a map id.
 */
using ProtoBuf;

namespace VALBEZA
{
    /// <summary>
    /// PVP实例
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class Instance
    {
        public long id;
        public int mapId;
    }
}

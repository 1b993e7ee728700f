/*
 * Protobuf message starting a PVP match with the instance and both players' info.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// PVP开始: 双方数据
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SC_PvPMatchStart
    {
        public VALBEZA.Instance instance;
        public PlayerInfo target;
        public PlayerInfo self;
    }
}

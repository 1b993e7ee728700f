/*
 * Protobuf message with the opening PVP board cells and which player moves first.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// PVP开局: 初始宝珠与先手
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SC_GameStart
    {
        public Cell[] list = new Cell[0];
        public int nextPlayer;
    }
}

/*
 * A protobuf record for one gem at board position x, y, with its colour value.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// PVP开局的一个宝珠
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class Cell
    {
        public int x;
        public int y;
        public int color;
    }
}

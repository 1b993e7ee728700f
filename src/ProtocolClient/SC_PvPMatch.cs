/*
 * Protobuf message naming the matched PVP opponent as a Role.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 匹配到对手
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SC_PvPMatch
    {
        public Role target;
    }
}

/*
 * A general protobuf request carrying one number, id, text or id array. ids defaults to an empty
 * array rather than null.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 只带一个数值、文字或编号列表的请求(及其回执)
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CS_Request
    {
        public int value;
        public int id;
        public string text;
        public int[] ids = new int[0];
    }
}

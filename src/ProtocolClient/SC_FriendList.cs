/*
 * Protobuf message holding an array of friend links, empty rather than null when the message
 * carries none.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 好友列表或好友请求列表
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SC_FriendList
    {
        public FriendLink[] list = new FriendLink[0];
    }
}

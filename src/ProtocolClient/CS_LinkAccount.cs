/*
 * A protobuf message for linking an external account: display name, head icon, external id, and
 * login type as an int.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 绑定微信/Facebook; loginType 为 DefCharacter.LoginType
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CS_LinkAccount
    {
        public string name;
        public string headicon;
        public string linkId;
        public int loginType;
    }
}

/*
 * Protobuf message confirming login with the numeric account id and the account string.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 登录成功
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SC_Login
    {
        public int accountId;
        public string account;
    }
}

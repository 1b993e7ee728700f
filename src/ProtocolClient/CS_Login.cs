using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 登录/注册请求; channel 为 DefLogin.SDKChannel, session 为SDK会话
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CS_Login
    {
        public int channel;
        public string account;
        public string password;
        public string session;
    }
}

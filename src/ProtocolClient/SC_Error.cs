using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 请求被拒: cmd 为被拒的指令, code 为错误码, msg 为提示
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SC_Error
    {
        public int cmd;
        public int code;
        public string msg;
    }
}

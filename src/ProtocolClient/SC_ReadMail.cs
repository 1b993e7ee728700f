/*
 * Protobuf message answering a mail read with its header and body text.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 读邮件的回复
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SC_ReadMail
    {
        public VALBEZA.MailHead head;
        public string content;
    }
}

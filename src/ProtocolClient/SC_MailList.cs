/*
 * Protobuf message with a page of mail headers and the server's count of all mails.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 邮件列表; total 为服务器上的邮件总数
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SC_MailList
    {
        public VALBEZA.MailHead[] list = new VALBEZA.MailHead[0];
        public int total;
    }
}

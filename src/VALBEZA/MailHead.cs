using ProtoBuf;

namespace VALBEZA
{
    /// <summary>
    /// 邮件头: status 0 未读 1 已读 2 已领取
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class MailHead
    {
        public int mailId;
        public sbyte status;
        public Item[] itemList = new Item[0];
        public string title;
        public long time;
    }
}

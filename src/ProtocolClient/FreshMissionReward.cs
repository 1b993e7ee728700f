using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 新手任务的一天: signtype 1 可签 2 已签, type 2 已完成
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class FreshMissionReward
    {
        public int index;
        public int signtype;
        public int type;
    }
}

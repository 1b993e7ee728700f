using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 新手任务列表; result -1 或 type 1 表示活动结束
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SC_FreshPersonMissionList
    {
        public FreshMissionReward[] FreshPersonMissionLists = new FreshMissionReward[0];
        public int result;
        public int type;
    }
}

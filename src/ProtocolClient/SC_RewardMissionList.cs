/*
 * Protobuf message for the bounty mission list. It carries a type, a finish time, refresh and
 * total counters, the missions and the reward items. Both arrays default to empty.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 悬赏任务列表
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SC_RewardMissionList
    {
        public int type;
        public long finishTime;
        public int freshCount;
        public int allCount;
        public MissionReward[] RewardMissionList = new MissionReward[0];
        public RewardItem[] RewardItemList = new RewardItem[0];
    }
}

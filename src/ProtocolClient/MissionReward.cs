/*
 * A protobuf record of a mission, given by its id, with an integer status.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 已领取的任务
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class MissionReward
    {
        public int missionId;
        public int status;
    }
}

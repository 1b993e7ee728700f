/*
 * Protobuf message for entering a PVE stage: instance id, monster data and stage id.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 进入PVE关卡
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SC_PlayStage
    {
        public long instanceId;
        public MonsterInfo monsterInfo;
        public int stageId;
    }
}

/*
 * Protobuf message returning the stars earned in a stage and the updated stage progress list.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// PVE结算: 这一关得的星数, 以及之后的关卡进度
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SC_BattleResult
    {
        public int star;
        public StageInfo[] stages;
        public int currentStage;
    }
}

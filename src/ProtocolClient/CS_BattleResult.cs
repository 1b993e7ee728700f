/*
 * A protobuf message reporting a finished PVE stage: the battle instance id, the win flag and the
 * remaining hp.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// PVE关卡打完: 哪一场、赢没赢、剩余血量 (服务器按它评星)
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CS_BattleResult
    {
        public long instanceId;
        public bool isWin;
        public int hp;
    }
}

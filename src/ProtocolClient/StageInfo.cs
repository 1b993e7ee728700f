/*
 * Protobuf message for one stage's id, stars earned and whether it is finished.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 关卡进度
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class StageInfo
    {
        public int id;
        public int star;
        public bool isFinish;
    }
}

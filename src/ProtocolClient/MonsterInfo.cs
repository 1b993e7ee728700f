/*
 * A protobuf description of a stage monster: its stats, skill and item id arrays (empty by
 * default), and its AI factor settings.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 关卡怪物
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class MonsterInfo
    {
        public int id;
        public string desc;
        public int type;
        public int atk;
        public int hp;
        public int[] skills = new int[0];
        public int[] items = new int[0];
        public VALBEZA.AIFactorInfo ai;
    }
}

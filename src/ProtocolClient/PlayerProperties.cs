/*
 * Protobuf combat stats: attack, doubleAtk, morale and hp, all plain ints with no ranges enforced
 * here.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 战斗属性
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PlayerProperties
    {
        public int atk;
        public int doubleAtk;
        public int morale;
        public int hp;
    }
}

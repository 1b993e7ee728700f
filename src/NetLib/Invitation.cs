/*
 * Protobuf message for invite codes that serialises every public field. option holds an
 * InviteOption value as an int, and Error lists the numeric failure codes.
 */
using ProtoBuf;

namespace NetLib
{
    /// <summary>
    /// 邀请码的请求与回复: 输入时回邀请人名字和头像, 确认时记下邀请关系
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class Invitation
    {
        public enum InviteOption
        {
            INPUT = 1,
            CONFIRM = 2
        }

        public enum Error
        {
            INVAILD = 1,
            ALREADY_INVITER = 2,
            ALREADY_INVITEE = 3,
            LEVEL_OVERFLOW = 4,
            TOO_MANY_TIMES = 5,
            INSUFFICIENT_INVITER = 6
        }

        public string code;
        public int option;
        public string name;
        public int iconId;
    }
}

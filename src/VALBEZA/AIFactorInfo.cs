/*
 * Protobuf message of two strings; implicit fields are numbered alphabetically, so renaming one
 * shifts the wire format.
 */
using ProtoBuf;

namespace VALBEZA
{
    /// <summary>
    /// 怪物AI技能组 ("0,1-2,3")
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AIFactorInfo
    {
        public string hpHigher;
        public string hpLower;
    }
}

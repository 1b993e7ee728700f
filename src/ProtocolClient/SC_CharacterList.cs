/*
 * Protobuf message with the full character snapshot sent by the server. With
 * ImplicitFields.AllPublic, protobuf-net derives field numbers from the public members. Renaming,
 * adding or removing a public field can therefore change the wire layout, so the server contract
 * must change with it.
 */
using ProtoBuf;

namespace ProtocolClient
{
    /// <summary>
    /// 角色数据: 角色(含战斗的血量、技能、装备)、背包、关卡进度、星级奖励与签到 (signMonth/signDay 从0起)
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SC_CharacterList
    {
        public int id;
        public string name;
        public string headicon;
        public bool isWXUser;
        public bool isGetDailyBonus;
        public int vipReamainday;
        public int keepdays;
        public int viplevel;
        public int pvpPoint;
        public int pvpTotal;
        public PowerInfo power;
        public int hp;
        /// <summary>
        /// skills, equips and equipLevels start as empty arrays, so they stay non-null when the
        /// message carries none of them. items, stages and rewardStars have no initializer and may
        /// be null.
        /// </summary>
        public int[] skills = new int[0];
        public int[] equips = new int[0];
        public int[] equipLevels = new int[0];
        public VALBEZA.Item[] items;
        public StageInfo[] stages;
        public int currentStage;
        public int skillUnlockStage;
        public VALBEZA.RewardStar[] rewardStars;
        public int signMonth;
        public int signDay;
        public int signType;
    }
}

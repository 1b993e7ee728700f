/// <summary>
/// 怪物配置数据
/// </summary>
public class DefMonster
{
    /// <summary>
    /// hp is a long, unlike the int hp in DataCharacter and DefFight, so assigning it to either of
    /// those needs an explicit cast.
    /// </summary>
    public struct MonsterData
    {
        public int ID;
        public string des;
        public int type;
        public int atk;
        public long hp;
        public int doubleHit;
        public int morale;
        public int pvpPoint;
        public int[] skillArray;
        public int[] skillLevelArray;
        /// <summary>
        /// 无装备时为 null
        /// </summary>
        public int[] equipArray;
        public string res;
        public string headRes;
    }
}

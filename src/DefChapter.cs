/*
 * Data-only structs for battle stages, with no logic. BattleData is one stage row, with pre and
 * bossID as integer links and string fields for resources and text. BattlePathData and
 * BattleBirthData are grid coordinates; BattleBirthData also has an enabled flag, a priority and a
 * direction bitmask.
 */
using System.Collections.Generic;

/// <summary>
/// 关卡配置数据
/// </summary>
public class DefChapter
{
    public struct BattleData
    {
        public int ID;
        public int chapterID;
        public int type;
        public string name;
        public string iconID;
        public string standRes;
        public string addInfo;
        public string storyDes;
        public int pre;
        public int bossID;
        public int maxStarReward;
        /// <summary>
        /// 0 = 无宝珠开端
        /// </summary>
        public int gemStart;
        /// <summary>
        /// "0" = 无路径
        /// </summary>
        public string path;
        public List<int> playModelTypeList;
        public List<int> playModelIDList;
    }

    public struct ChapterData
    {
        public int chapterID;
    }

    /// <summary>
    /// 路径上的一个格子
    /// </summary>
    public struct BattlePathData
    {
        public int x;
        public int y;
    }

    public struct BattleBirthData
    {
        public bool isEnabled;
        public int priority;
        public int x;
        public int y;
        /// <summary>
        /// PVEDef.GuaiBirthDirection 的位
        /// </summary>
        public int direction;
    }
}

/*
 * Data shapes for skill effects. ConfigEffect builds EffectData rows with their parsed casting
 * lists, while SkillBuffEffectData and GemData describe the targets of one cast.
 */
using System.Collections.Generic;

/// <summary>
/// 技能特效配置数据
/// </summary>
public class DefEffect
{
    public enum TARGET
    {
        PLAYER,
        NPC
    }

    public struct EffectData
    {
        public int ID;
        public int type;
        public List<EffectCasting> castingList;
        /// <summary>
        /// When the table holds "0", both lists are empty, not null.
        /// </summary>
        public List<EffectCasting> startCastingList;
        public string myStartEffect;
        public string enemyStartEffect;
    }

    /// <summary>
    /// 施放方法：function 为 PVESkillBuffEffectCasting 的方法名，parList[0] 为特效时长
    /// </summary>
    public struct EffectCasting
    {
        public string function;
        /// <summary>
        /// Set only for casting entries; startCasting entries are parsed without a name and leave
        /// it null.
        /// </summary>
        public string effectName;
        public List<float> parList;
    }

    /// <summary>
    /// 一次施放的目标，列表由创建者新建
    /// </summary>
    public struct SkillBuffEffectData
    {
        public int ID;
        public int type;
        public TARGET player;
        public List<int> colList;
        public List<int> rowList;
        public List<GemData> gemList;
    }

    public struct GemData
    {
        public int col;
        public int row;
    }
}

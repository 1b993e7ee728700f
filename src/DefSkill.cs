/*
 * Holds one skill table row and the parsed call lists that go with it. Each SkillCasting is a
 * function name with integer arguments, and SkillInvalid adds a target function name. SkillData
 * keeps four such lists beside its flat cost, cooldown and per-turn energy fields.
 */
using System.Collections.Generic;

/// <summary>
/// 技能配置数据
/// </summary>
public class DefSkill
{
    public struct SkillData
    {
        public int skillID;
        public int level;
        public string icoID;
        public int type;
        public sbyte career;
        public int quality;
        public string name;
        public string des;
        public string des2;
        public int cd;
        public int unlock;
        /// <summary>
        /// Energy of each colour needed to cast. PVEData.IsSkillEnable requires every one of these
        /// amounts, and UseSkill subtracts them.
        /// </summary>
        public int green;
        public int red;
        public int yellow;
        public int blue;
        public int purple;
        public int isImmediate;
        public int isTirggerBuff;
        public int haveMagic;
        public int effectID;
        public int round;
        public int aiScore;
        public int goodsID;
        public int skillItemId;
        public int isCompose;
        public int skillSign;
        public int skillType;
        public string skillTypeDes;
        public string allowCondition;
        public string skillXYProcess;
        public int isShowSkillName;
        public string qualityDes;
        /// <summary>
        /// Energy of each colour added on every turn start while this row is an active buff,
        /// applied in PVEBuff.TurnStart.
        /// </summary>
        public int roundRed;
        public int roundBlue;
        public int roundYellow;
        public int roundGreen;
        public int roundPurple;
        /// <summary>
        /// The lists are reference types, so a copied SkillData shares them, and changing a list
        /// changes it for every copy.
        /// </summary>
        public List<SkillCasting> castingList;
        public List<SkillInvalid> invalidList;
        public List<SkillCasting> allowConditionList;
        public List<SkillCasting> skillProcessList;
        public int orderIndex;
        public int recommendId;
    }

    /// <summary>
    /// 方法名和参数，如 ClearRow(0)
    /// </summary>
    public struct SkillCasting
    {
        public string function;
        public List<int> parList;
    }

    public struct SkillInvalid
    {
        public string function;
        public string targetFunction;
        public List<int> parList;
    }
}

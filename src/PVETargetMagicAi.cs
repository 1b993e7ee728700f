/*
 * Turns two configured skill strings into groups of skill ids for the computer player, one for
 * high health and one for low health, and works out how much energy of each colour a group or a
 * set of skills needs. The constructor parses both strings, ranks the high-health skills by how
 * many groups use them, and keeps the low-health groups with the largest total cost.
 * GetTargetMagicByHighScore picks one of those costly groups at random and stores it in
 * skillArray, which the low-health branch of GetUsableSkillArray(bool) reads. Whether a group can
 * be cast depends on the NPC's current energy and on each skill passing the skill AI's check, so
 * results change from turn to turn.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chooses skill groups for the computer player from configured strings and works out how much
/// energy of each colour those groups need.
/// </summary>
public class PVETargetMagicAi
{
    /// <summary>
    /// Energy needed per colour; a zeroed struct means no cost, and the summing methods add into
    /// such a struct field by field.
    /// </summary>
    public struct TargetMagicValue
    {
        public int redCount;
        public int yellowCount;
        public int blueCount;
        public int greenCount;
        public int purpleCount;
    }
    /// <summary>
    /// Hyphens separate groups and commas separate skill indexes, for example "0,1-2,4" gives two
    /// groups.
    /// </summary>
    public const int CHECK_FOUR_CLEAR = 4;

    // 每次随机出来的技能数组
    int[] skillArray;

    // 技能列表按照技能使用率从大到小排列
    private List<int> skillRateList = new List<int>();
    /// <summary>
    /// Groups parsed from the high-health string; each array is one group of skill ids, with 4 kept
    /// as is.
    /// </summary>
    private List<int[]> skillListHigher = new List<int[]>();
    /// <summary>
    /// Groups parsed from the low-health string, in the same form as the high-health groups.
    /// </summary>
    private List<int[]> skillListLower = new List<int[]>();
    /// <summary>
    /// Subset of the low-health groups whose summed energy cost is the highest, holding every group
    /// tied at that score.
    /// </summary>
    private List<int[]> highScoreGroupSkill = new List<int[]>();
    public PVETargetMagicAi()
    {
        // Both strings come from the ready-fight data, so that data and the NPC's skill list must
        // exist before this object is built.
        var aiFactorInfo = Main.data.readyFight.GetAI();

        this.skillListHigher = this._convertStrToSkillList(aiFactorInfo.hpHigher);
        this.skillListLower = this._convertStrToSkillList(aiFactorInfo.hpLower);

        // The usage ranking is built only from the high-health groups, and the high-score pool
        // only from the low-health groups.
        this.skillRateList = this._orderSkillByRate(this.skillListHigher);
        this.highScoreGroupSkill = this._getSkillByMaxScore(this.skillListLower);
    }

    /// <summary>
    /// Builds three log lines: the ids in skill slots 0 to 3, with each non-zero id's condition
    /// count, then each high-health group and each low-health group.
    /// </summary>
    private void _debugSkillInfo(VALBEZA.AIFactorInfo aiFactorInfo)
    {
        string info = "所有技能：";
        // Slots past the end of the NPC's skill list give id 0, which is logged without a
        // condition count.
        for (int i = 0; i < 4; i++)
        {
            var skillId = this._getSkillIdByIndex(i);
            info = info + skillId.ToString() + ",";
            if (skillId != 0)
            {
                var skillData = Main.config.skill.GetSkillData(skillId);
                info += string.Format("条件个数{0},", skillData.allowConditionList.Count);
            }
        }
        Debug.Log(info);

        info = "高于百分比的技能列表：";
        for (int i = 0; i < this.skillListHigher.Count; i++)
        {
            info += "组合：";
            for (int j = 0; j < this.skillListHigher[i].Length; j++)
            {
                info = info + this.skillListHigher[i][j].ToString() + ",";
            }
        }
        Debug.Log(info);

        info = "低于百分比的技能列表：";
        for (int i = 0; i < this.skillListLower.Count; i++)
        {
            info += "组合：";
            for (int j = 0; j < this.skillListLower[i].Length; j++)
            {
                info = info + this.skillListLower[i][j].ToString() + ",";
            }
        }
        Debug.Log(info);
    }

    /// <summary>
    /// 随机可以使用的技能组合
    /// </summary>
    public List<int> GetUsableSkillArray(bool isHighHp)
    {
        List<int[]> useableList = new List<int[]>();

        if (isHighHp)
        {
            for (int i = 0; i < this.skillListHigher.Count; i++)
            {
                // A group qualifies only if its summed cost is affordable and every skill in it
                // passes the skill AI.
                if (this._isSkillRelease(this.skillListHigher[i]))
                {
                    useableList.Add(this.skillListHigher[i]);
                }
            }
        }
        else
        {
            // skillArray is set only by GetTargetMagicByHighScore; this branch needs that call
            // first.
            if (this._isSkillRelease(this.skillArray))
            {
                useableList.Add(this.skillArray);
            }
            else
            {
                for (int i = 0; i < this.skillListLower.Count; i++)
                {
                    if (this._isSkillRelease(this.skillListLower[i]))
                    {
                        useableList.Add(this.skillListLower[i]);
                    }
                }
            }
        }

        // Returns null rather than an empty list when no group qualifies, so callers must check
        // for null.
        if (useableList.Count.Equals(0))
        {
            return null;
        }

        // The integer Range excludes its upper bound, so every qualifying group has an equal
        // chance.
        var index = UnityEngine.Random.Range(0, useableList.Count);
        // Returns a new list copied from the array, so a caller that edits it leaves the stored
        // group unchanged.
        return new List<int>(useableList[index]);
    }

    /// <summary>
    /// 随机可以使用的技能组合
    /// </summary>
    public List<int> GetUsableSkillArray()
    {
        List<int[]> useableList = new List<int[]>();

        for (int i = 0; i < this.skillListLower.Count; i++)
        {
            if (this._isSkillRelease(this.skillListLower[i]))
            {
                useableList.Add(this.skillListLower[i]);
            }
        }

        if (useableList.Count.Equals(0))
        {
            return null;
        }

        var skillIndex = 0;
        // Picks the group with the highest total energy cost; on a tie, the earlier group is kept.
        var maxMagicCount = this._getMagicCountBySkillGroup(useableList[0]);
        // The loop starts at 0 again, but group 0 cannot replace itself because the test is
        // strictly greater.
        for (int i = 0; i < useableList.Count; i++)
        {
            var skillMagic = this._getMagicCountBySkillGroup(useableList[i]);
            if (maxMagicCount < skillMagic)
            {
                maxMagicCount = skillMagic;
                skillIndex = i;
            }
        }

        return new List<int>(useableList[skillIndex]);
    }

    private int _getMagicCountBySkillGroup(int[] skillGroup)
    {
        var magicCount = 0;
        for (int i = 0; i < skillGroup.Length; i++)
        {
            // Costs are summed across colours; for example a skill with 2 red and 3 blue adds 5.
            magicCount += this._getMagicCount(skillGroup[i]);
        }
        return magicCount;
    }

    /// <summary>
    /// 技能是否当前释放
    /// </summary>
    private bool _isSkillRelease(int[] skillArray)
    {
        var targetMagic = this._getGroupMagicValue(skillArray);
        // Checks the summed cost of the whole group first, so each skill may pass alone while the
        // group still fails.
        if (!this.IsHighTarget(targetMagic))
        {
            return false;
        }

        bool isRelease = false;

        for (int i = 0; i < skillArray.Length; i++)
        {
            // With the default argument, IsSkillEnable also resets and sets the skill AI's target
            // gem position, so after a group passes, the stored position belongs to its last
            // skill.
            isRelease = Main.scene.fightPVE.ai.skillAi.IsSkillEnable(skillArray[i]);
            if (!isRelease)
            {
                return false;
            }
        }
        return true;
    }

    private List<int[]> _convertStrToSkillList(string skillStr)
    {
        int skillIndex;
        int skillId;
        List<int[]> skillList = new List<int[]>();
        List<int> groupIdList = new List<int>();
        // For example "0,,2-9" splits into "0,,2" and "9"; the empty piece is skipped, and if the
        // NPC has fewer than ten skills, index 9 gives id 0 and is logged and dropped.
        var groupStrArray = skillStr.Split('-');
        for (int i = 0; i < groupStrArray.Length; i++)
        {
            var indexStrArray = groupStrArray[i].Split(',');
            for (int j = 0; j < indexStrArray.Length; j++)
            {
                if (indexStrArray[j].Equals(string.Empty))
                {
                    continue;
                }

                // A piece that is not a number makes int.Parse throw, which stops the parse.
                skillIndex = int.Parse(indexStrArray[j]);
                // Index 4 is kept as id 4; other indexes are slots in the computer player's skill
                // list.
                if (skillIndex != 4)// 普通攻击不需要转换
                {
                    skillId = this._getSkillIdByIndex(skillIndex);
                }
                else
                {
                    skillId = skillIndex;
                }

                // An id of 0 means the index is out of range; the error is logged and the entry
                // skipped.
                if (skillId.Equals(0))
                {
                    Debug.LogError("AI逻辑表配置错误");
                    continue;
                }

                groupIdList.Add(skillId);
            }

            // A group whose entries were all skipped is not added, so a string made only of bad
            // entries gives an empty list.
            if (groupIdList.Count > 0)
            {
                // ToArray copies the ids, so clearing groupIdList afterward does not empty the
                // stored group.
                skillList.Add(groupIdList.ToArray());
                groupIdList.Clear();
            }
        }

        return skillList;
    }

    private List<int> _orderSkillByRate(List<int[]> skillList)
    {
        // Counts how many times each id appears across all groups; an id repeated inside one group
        // is counted each time.
        Dictionary<int, int> skillIdCountDic = new Dictionary<int, int>();
        int skillId;
        for (int i = 0; i < skillList.Count; i++)
        {
            for (int j = 0; j < skillList[i].Length; j++)
            {
                skillId = skillList[i][j];

                if (skillIdCountDic.ContainsKey(skillId))
                {
                    skillIdCountDic[skillId] = skillIdCountDic[skillId] + 1;
                }
                else
                {
                    skillIdCountDic.Add(skillId, 1);
                }
            }
        }

        List<int> skillCountList = new List<int>(skillIdCountDic.Values);
        // Counts are sorted high to low, then matched back to ids, so ids with equal counts come
        // out in dictionary order.
        skillCountList.Sort((x, y) => { return y.CompareTo(x); });
        List<int> skillRateList = new List<int>();
        // Each pass appends keys whose count equals the current top count; the loop ends once
        // every count is used.
        while (skillCountList.Count != 0)
        {
            foreach (var kv in skillIdCountDic)
            {
                if (skillCountList.Count.Equals(0))
                {
                    continue;
                }

                if (kv.Value.Equals(skillCountList[0]))
                {
                    skillRateList.Add(kv.Key);
                    skillCountList.RemoveAt(0);
                }
            }
        }

        return skillRateList;
    }

    /// <summary>
    /// 根据技能索引获取技能id
    /// </summary>
    /// <param name="skillIndex"></param>
    /// <returns></returns>
    private int _getSkillIdByIndex(int skillIndex)
    {
        var skillId = 0;
        var playerData = Main.scene.fightPVE.data.GetPlayerData(PVEDef.Controller.NPC);
        // An index past the end of the list maps to 0, which _convertStrToSkillList treats as a
        // configuration error.
        if (skillIndex >= playerData.skillDataList.Count)
        {
            skillId = 0;
        }
        else
        {
            skillId = playerData.skillDataList[skillIndex].ID;
        }

        return skillId;
    }

    /// <summary>
    /// 获取高分值的技能组
    /// </summary>
    /// <param name="skillList"></param>
    /// <returns></returns>
    private List<int[]> _getSkillByMaxScore(List<int[]> skillList)
    {
        // For example, totals of 3, 5 and 5 first keep the 3-group, then clear it for the first
        // 5-group, then add the second 5-group.
        var maxScore = 0;

        int curSkillScore;
        int curSkillId;

        List<int[]> highScoreSkillList = new List<int[]>();
        for (int i = 0; i < skillList.Count; i++)
        {
            curSkillScore = 0;
            List<int> skillGroupList = new List<int>();
            for (int j = 0; j < skillList[i].Length; j++)
            {
                curSkillId = skillList[i][j];
                skillGroupList.Add(curSkillId);
                curSkillScore += this._getMagicCount(curSkillId);
            }

            // Keeps every group tied at the best score. Groups scoring 0 still count at the start,
            // since maxScore starts at 0.
            if (curSkillScore >= maxScore)
            {
                if (curSkillScore > maxScore)
                {
                    highScoreSkillList.Clear();
                    maxScore = curSkillScore;
                }

                highScoreSkillList.Add(skillGroupList.ToArray());
            }
        }

        return highScoreSkillList;
    }

    /// <summary>
    /// 计算技能所需魔法数
    /// </summary>
    private int _getMagicCount(int skillId)
    {
        var skillData = Main.config.skill.GetSkillData(skillId);
        // Colour is ignored here, so this score says how costly a skill is but not which energy it
        // needs.
        return skillData.red + skillData.yellow + skillData.blue + skillData.green + skillData.purple;
    }

    /// <summary>
    /// 获取技能需求的魔力
    /// </summary>
    /// <param name="skillId">技能id</param>
    /// <returns></returns>
    public TargetMagicValue GetMagicValue(int skillId)
    {
        var skillData = Main.config.skill.GetSkillData(skillId);

        return new TargetMagicValue
        {
            redCount = skillData.red,
            yellowCount = skillData.yellow,
            blueCount = skillData.blue,
            greenCount = skillData.green,
            purpleCount = skillData.purple
        };
    }

    /// <summary>
    /// 根据计算出来的宝石种类来随机技能需要的魔法值
    /// </summary>
    /// <returns></returns>
    public TargetMagicValue GetTargetMagicValue(int maxType)
    {
        TargetMagicValue resultMagic;
        var targetMagic = new TargetMagicValue();
        // Sums the costs of the maxType+1 most-used skills; for example maxType 1 adds the top
        // two.
        for (int i = 0; i < maxType + 1; i++)
        {
            // Stops early when fewer skills are ranked than requested, so the result covers only
            // the ranked skills.
            if (i >= this.skillRateList.Count)
            {
                break;
            }

            resultMagic = this.GetMagicValue(this.skillRateList[i]);
            targetMagic.blueCount += resultMagic.blueCount;
            targetMagic.greenCount += resultMagic.greenCount;
            targetMagic.purpleCount += resultMagic.purpleCount;
            targetMagic.redCount += resultMagic.redCount;
            targetMagic.yellowCount += resultMagic.yellowCount;
        }
        return targetMagic;
    }

    /// <summary>
    /// 根据一个技能组合获取需要的魔法值
    /// </summary>
    private TargetMagicValue _getGroupMagicValue(int[] skillArray)
    {
        // Starts from zero and adds each skill's costs colour by colour, so a skill listed twice
        // counts twice.
        var targetMagic = new TargetMagicValue();
        TargetMagicValue resultMagic;
        for (int i = 0; i < skillArray.Length; i++)
        {
            resultMagic = this.GetMagicValue(skillArray[i]);
            targetMagic.blueCount += resultMagic.blueCount;
            targetMagic.greenCount += resultMagic.greenCount;
            targetMagic.purpleCount += resultMagic.purpleCount;
            targetMagic.redCount += resultMagic.redCount;
            targetMagic.yellowCount += resultMagic.yellowCount;
        }
        return targetMagic;
    }

    public bool IsHighTarget(TargetMagicValue targetMagic)
    {
        var playerData = Main.scene.fightPVE.data.GetPlayerData(PVEDef.Controller.NPC);

        // Every colour is compared separately, so surplus in one colour never makes up for a
        // shortage in another.
        if (playerData.redEnergy >= targetMagic.redCount && playerData.blueEnergy >= targetMagic.blueCount && playerData.yellowEnergy >= targetMagic.yellowCount && playerData.purpleEnergy >= targetMagic.purpleCount && playerData.greenEnergy >= targetMagic.greenCount)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 根据分值最高的技能组合随机出一个技能组合
    /// </summary>
    /// <returns></returns>
    public TargetMagicValue GetTargetMagicByHighScore()
    {
        var targetMagic = new TargetMagicValue();
        TargetMagicValue resultMagic;

        // Throws when there are no high-score groups; the chosen group is kept for
        // GetUsableSkillArray.
        var skillIndex = UnityEngine.Random.Range(0, this.highScoreGroupSkill.Count);
        // Stores the array from the pool itself, not a copy, and GetUsableSkillArray(false) tests
        // this same group before the full low-health list.
        this.skillArray = this.highScoreGroupSkill[skillIndex];
        for (int i = 0; i < this.skillArray.Length; i++)
        {
            resultMagic = this.GetMagicValue(this.skillArray[i]);

            targetMagic.blueCount += resultMagic.blueCount;
            targetMagic.greenCount += resultMagic.greenCount;
            targetMagic.purpleCount += resultMagic.purpleCount;
            targetMagic.redCount += resultMagic.redCount;
            targetMagic.yellowCount += resultMagic.yellowCount;
        }

        // The returned cost is the sum over the chosen group, matching what _getGroupMagicValue
        // would give for skillArray.
        return targetMagic;
    }
}

/*
 * Decides whether the NPC may cast a skill and, if so, which board position the skill targets.
 * IsSkillEnable requires the skill cooldown to be zero and the NPC's five energies to cover the
 * skill's cost, then optionally runs the skill's configured condition and targeting steps. Those
 * steps are looked up by name through reflection on this class, so the public methods here serve
 * as a table the skill config points at. The chosen target goes to the AI through SetSkillGemPos,
 * with (-1, -1) meaning no position.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PVESkillEnableAi
{
    public PVESkillEnableAi()
    {
    }

    /// <summary>
    /// 技能是否当前释放
    /// </summary>
    public bool IsSkillEnable(int skillId, bool isCheckCondition = true)
    {
        if (isCheckCondition)
        {
            // && short-circuits, so the condition step, which also resets and sets the target
            // position, runs only when cooldown and energy already pass; with isCheckCondition
            // false the target position is left untouched.
            if (this._isSkillCDEnable(skillId) && this._isMagicPlenty(skillId) && this._isSkillConditionEnable(skillId))
            {
                return true;
            }
        }
        else
        {
            if (this._isSkillCDEnable(skillId) && this._isMagicPlenty(skillId))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 技能的CD是否完成
    /// </summary>
    private bool _isSkillCDEnable(int skillId)
    {
        if (Main.scene.fightPVE.data.GetNpcSkillCd(skillId).Equals(0))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 魔法数量是否可用
    /// </summary>
    private bool _isMagicPlenty(int skillId)
    {
        var skillData = Main.config.skill.GetSkillData(skillId);
        var targetMagicValue = new PVETargetMagicAi.TargetMagicValue();
        targetMagicValue.blueCount = skillData.blue;
        targetMagicValue.greenCount = skillData.green;
        targetMagicValue.purpleCount = skillData.purple;
        targetMagicValue.redCount = skillData.red;
        targetMagicValue.yellowCount = skillData.yellow;
        return this._isHighTarget(targetMagicValue);
    }

    private bool _isHighTarget(PVETargetMagicAi.TargetMagicValue targetMagic)
    {
        var playerData = Main.scene.fightPVE.data.GetPlayerData(PVEDef.Controller.NPC);
        // Each of the five energies must meet its own cost, and one short colour fails the whole
        // check.
        if (playerData.redEnergy >= targetMagic.redCount && playerData.blueEnergy >= targetMagic.blueCount && playerData.yellowEnergy >= targetMagic.yellowCount && playerData.purpleEnergy >= targetMagic.purpleCount && playerData.greenEnergy >= targetMagic.greenCount)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 技能其他条件是否可用
    /// </summary>
    private bool _isSkillConditionEnable(int skillId)
    {
        var skillData = Main.config.skill.GetSkillData(skillId);

        // Clears any target left from an earlier check before the steps below pick a new one.
        Main.scene.fightPVE.ai.SetSkillGemPos(Vector2.one * -1);
        bool isEnable = true;

        var skillCastingList = skillData.allowConditionList;
        if (skillCastingList != null)
        {
            for (int i = 0; i < skillCastingList.Count; i++)
            {
                // 执行对应的函数
                var methodFun = this.GetType().GetMethod(skillCastingList[i].function);
                // GetMethod with only a name finds public methods, so each condition must be a
                // public method here taking (SkillData, List<int>) and returning bool; names that
                // resolve to nothing are skipped and do not block the skill.
                if (methodFun != null)
                {
                    object[] parameters = new object[] {
                        skillData,
                        skillCastingList[i].parList
                    };

                    isEnable = (bool)methodFun.Invoke(this, parameters);

                    if (!isEnable)
                    {
                        return false;
                    }
                }
            }
        }

        // Targeting steps take only the parameter list and return a position; the first one that
        // does not return (-1, -1) supplies the target.
        skillCastingList = skillData.skillProcessList;
        if (skillCastingList != null && skillCastingList.Count > 0)
        {
            Vector2 resultPos;
            bool isNotFound = false;
            int i = 0;

            for (; i < skillCastingList.Count; i++)
            {
                // 执行对应的函数
                var methodFun = this.GetType().GetMethod(skillCastingList[i].function);
                if (methodFun != null)
                {
                    object[] parameters = new object[] {
                        skillCastingList[i].parList
                    };

                    resultPos = (Vector2)methodFun.Invoke(this, parameters);

                    isNotFound = resultPos.Equals(Vector2.one * -1);

                    if (!isNotFound)
                    {
                        Main.scene.fightPVE.ai.SetSkillGemPos(resultPos);
                        break;
                    }
                }
            }

            // i reaches Count only when no step found a position, including when no step name
            // resolved to a method, and then the skill cannot be cast.
            if (i == skillCastingList.Count)
            {
                return false;
            }
        }
        else
        {
            // Without targeting steps, a random gem from the ordered list is picked and stored as
            // (col, row).
            var ordGemSimpleDataList = PVEAiTools.GetOrderGemList();
            var index = UnityEngine.Random.Range(0, ordGemSimpleDataList.Count);
            Main.scene.fightPVE.ai.SetSkillGemPos(new Vector2(ordGemSimpleDataList[index].col, ordGemSimpleDataList[index].row));
        }

        return true;
    }

    /// <summary>
    /// 魔法m的个数是否达到n
    /// </summary>
    public bool IsMagicCount(DefSkill.SkillData skillData, List<int> paraList)
    {
        // paraList is [colour code, n], with codes 0 red, 1 blue, 2 yellow, 3 green and 9 purple;
        // any other code leaves the count at 0, which passes only for n of 0 or less. For example,
        // [1, 5] with 6 blue energy returns true.
        if (paraList == null || paraList.Count < 2)
        {
            return false;
        }

        var magicType = paraList[0];
        var n = paraList[1];
        var energyCount = 0;
        var playerData = Main.scene.fightPVE.data.GetPlayerData(PVEDef.Controller.NPC);
        switch (magicType)
        {
            case 1:
                energyCount = playerData.blueEnergy;
                break;
            case 0:
                energyCount = playerData.redEnergy;
                break;
            case 3:
                energyCount = playerData.greenEnergy;
                break;
            case 2:
                energyCount = playerData.yellowEnergy;
                break;
            case 9:
                energyCount = playerData.purpleEnergy;
                break;
        }

        if (energyCount >= n)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// M种宝石个数是否为N个
    /// </summary>
    public bool IsGemCount(DefSkill.SkillData skillData, List<int> paraList)
    {
        // Takes paraList as [gem type, n] and needs both entries; the test is for at least n gems
        // of that type, not exactly n.
        var type = paraList[0];
        var n = paraList[1];
        var gemCount = 0;

        var gemList = Main.scene.fightPVE.gem.GetGemSimpleDataList();
        for (int i = 0, listCount = gemList.Count; i < listCount; i++)
        {
            if (gemList[i].type == type)
            {
                gemCount++;
            }
        }

        if (gemCount >= n)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 敌方我方是否正在变大
    /// </summary>
    public bool IsFollowHarm(DefSkill.SkillData skillData, List<int> paraList)
    {
        // Accepts every call regardless of its arguments.
        return true;
    }

    /// <summary>
    /// N行都为M（随机一种，不重复）
    /// </summary>
    public Vector2 AlterTypeClearMore(List<int> parList)
    {
        return this._getAlterGemPos(true, parList[0]);
    }

    private Vector2 _getAlterGemPos(bool isFourClear, int gemType)
    {
        // Tries each gem not already of gemType. It recolours that entry in the ordered list, asks
        // moveGemAi.IsNeighborClear with isFourClear passed through, and returns the first gem
        // that passes as (col, row).
        var gemSimpleList = PVEAiTools.GetOrderGemList();
        for (int i = 0; i < gemSimpleList.Count; i++)
        {
            if (gemSimpleList[i].type.Equals(gemType))
            {
                continue;
            }

            var oldType = gemSimpleList[i].type;
            var gemSimpleData = gemSimpleList[i];
            gemSimpleData.type = gemType;
            gemSimpleList[i] = gemSimpleData;

            if (Main.scene.fightPVE.ai.moveGemAi.IsNeighborClear(gemSimpleList, i, isFourClear))
            {
                return new Vector2(gemSimpleList[i].col, gemSimpleList[i].row);
            }

            // Restores the original type so later candidates are judged against the unchanged
            // board.
            gemSimpleData.type = oldType;
            gemSimpleList[i] = gemSimpleData;
        }
        return Vector2.one * -1;
    }

    /// <summary>
    /// 在现有基础上，换LV的颜色能消除四个
    /// </summary>
    public Vector2 AlterTypeClearThree(List<int> parList)
    {
        return this._getAlterGemPos(false, parList[0]);
    }

    /// <summary>
    /// [X1,Y1] -[X2,Y2]范围内的宝石
    /// </summary>
    public Vector2 GetRandomPos(List<int> parList)
    {
        if (parList.Count < 4)
        {
            return Vector2.one * -1;
        }
        var gemSimpleList = PVEAiTools.GetOrderGemList();
        while (true)
        {
            // Random.Range on ints excludes the upper bound, so [0, 0, 3, 3] draws x and y from 0
            // to 2; the draw repeats until moveGemAi reports a gem at that position.
            var x = UnityEngine.Random.Range(parList[0], parList[2]);
            var y = UnityEngine.Random.Range(parList[1], parList[3]);
            if (Main.scene.fightPVE.ai.moveGemAi.IsContainGemByPos(gemSimpleList, new Vector2(x, y)))
            {
                return new Vector2(x, y);
            }
        }
    }

    /// <summary>
    /// 消除一个后,能消除最多,最新的消除方式
    /// </summary>
    public Vector2 ClearMore(List<int> parList)
    {
        var moveGem = Main.scene.fightPVE.ai.moveGemAi;
        // Reads orderGemList[i] for each i below 64, so the ordered list must hold at least that
        // many entries; slots with ID -1 are skipped.
        for (int i = 0; i < 64; i++)
        {
            // A fresh list is fetched on each pass because the previous one was altered by
            // RemoveAt and ArrangeGem.
            List<PVEDef.GemSimpleData> orderGemList = PVEAiTools.GetOrderGemList();

            if (orderGemList[i].ID == -1)
            {
                continue;
            }


            // 每次都把要消除的宝石去除-避免举例太近判断形成了新的消除
            var removedGem = orderGemList[i];
            orderGemList.RemoveAt(i);
            moveGem.ArrangeGem(orderGemList, removedGem);
            // Removals are tried in list order, and the first position GetProduceMoreClearPos
            // returns other than (-1, -1) becomes the target.
            var result = moveGem.GetProduceMoreClearPos(orderGemList);
            if (!result.Equals(Vector2.one * -1))
            {
                return result;
            }
        }

        return Vector2.one * -1;
    }

    /// <summary>
    /// 消除一个后,能消除某种最多,最新的消除方式
    /// </summary>
    public Vector2 ClearThreeByType(List<int> parList)
    {
        // parList[0] is the gem type passed to IsClearByType; an empty or null list means no
        // target.
        if (parList == null || parList.Count.Equals(0))
        {
            return Vector2.one * -1;
        }

        var moveGem = Main.scene.fightPVE.ai.moveGemAi;
        for (int i = 0; i < 64; i++)
        {
            List<PVEDef.GemSimpleData> orderGemList = PVEAiTools.GetOrderGemList();

            if (orderGemList[i].ID == -1)
            {
                continue;
            }

            // 每次都把要消除的宝石去除-避免举例太近判断形成了新的消除
            var removedGem = orderGemList[i];
            orderGemList.RemoveAt(i);
            moveGem.ArrangeGem(orderGemList, removedGem);

            if (moveGem.IsClearByType(orderGemList, parList[0]))
            {
                // Unlike ClearMore, the target returned is the removed gem itself.
                return new Vector2(removedGem.col, removedGem.row);
            }
        }

        return Vector2.one * -1;
    }

    /// <summary>
    /// 消除某一行
    /// </summary>
    public Vector2 ClearRow(List<int> parList)
    {
        // Range(0, PVEGrid.COUNT) yields rows 0 to 7; the row is returned in y with x fixed at 0.
        var row = UnityEngine.Random.Range(0, PVEGrid.COUNT);
        return new Vector2(0, row);
    }

    /// <summary>
    /// 消除某一
    /// </summary>
    public Vector2 ClearCol(List<int> parList)
    {
        // Range(0, PVEGrid.COUNT) yields columns 0 to 7; the column is returned in x with y fixed at 0.
        var x = UnityEngine.Random.Range(0, PVEGrid.COUNT);
        return new Vector2(x, 0);
    }
}

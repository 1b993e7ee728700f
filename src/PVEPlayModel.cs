/*
 * Runs the level play modes chosen for the current battle. The constructor gathers ZF entries
 * (type 1) and LD entries (type 2) from config, with one hit counter per ZF entry. GemDelete takes
 * one cleared gem; once a ZF entry's cells have taken enough hits, it casts that entry's skill for
 * the acting side and restarts the counter. TurnEnd fires eligible LD entries at most once per
 * round. Each fires as a skill built on the spot and cast at a random gem, after its conditions
 * are checked by calling PVESkillEnableAi methods by name.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 关卡玩法。战法 (ZF)：战法格子上的珠子消够 count 颗，替当前方放 skillID。
/// 龙鼎 (LD)：从 startRound 起每 intervalRound 回合、共 continuedRound 回合 (0 为不限)，
/// 条件 (PVESkillEnableAi 的条件方法) 都成立时，在回合结束替 target 方 (0 我方 1 电脑) 执行 castingList
/// </summary>
public class PVEPlayModel
{
    private List<DefPVEPlayModel.ZFInfo> zfList = new List<DefPVEPlayModel.ZFInfo>();
    private List<int> zfCountList = new List<int>();
    private List<DefPVEPlayModel.LDInfo> ldList = new List<DefPVEPlayModel.LDInfo>();
    private int ldRound;

    public PVEPlayModel()
    {
        DefChapter.BattleData battleData = Main.data.readyFight.GetBattleData();
        for (int i = 0; i < battleData.playModelTypeList.Count; i++)
        {
            // The type and ID lists are read in parallel by index, so they must be the same
            // length. IDs missing from config are skipped.
            int id = battleData.playModelIDList[i];
            if (battleData.playModelTypeList[i] == 1 && Main.config.playModel.IsHaveZFData(id))
            {
                zfList.AddRange(Main.config.playModel.GetZFData(id).infoList);
            }
            else if (battleData.playModelTypeList[i] == 2 && Main.config.playModel.IsHaveLDData(id))
            {
                ldList.AddRange(Main.config.playModel.GetLDData(id).infoList);
            }
        }
        // zfCountList[i] pairs with zfList[i], so it must be filled after all ZF entries are
        // gathered.
        for (int i = 0; i < zfList.Count; i++)
        {
            zfCountList.Add(0);
        }
    }

    public void GemDelete(PVEGemItem gem)
    {
        Vector2 pos = new Vector2(gem.col, gem.row);
        for (int i = 0; i < zfList.Count; i++)
        {
            // The counter only rises for gems inside the entry's cells. With count 3, the third
            // gem cleared there casts the skill and resets the counter to 0.
            if (zfList[i].posList.Contains(pos) && ++zfCountList[i] >= zfList[i].count)
            {
                zfCountList[i] = 0;
                Main.scene.fightPVE.skill.Casting(Main.scene.fightPVE.player.GetCurrentPlayer(), Main.config.skill.GetSkillData(zfList[i].skillID), pos);
            }
        }
    }

    /// <summary>
    /// 回合结束时执行这回合的龙鼎，每回合一次；有执行就回 true
    /// </summary>
    public bool TurnEnd()
    {
        int round = Main.scene.fightPVE.player.round;
        // ldRound starts at 0, so round 0 never fires LD. A second call in the same round returns
        // false.
        if (ldRound == round)
        {
            return false;
        }
        ldRound = round;
        bool isCasting = false;
        for (int i = 0; i < ldList.Count; i++)
        {
            DefPVEPlayModel.LDInfo info = ldList[i];
            // For example, startRound 2, intervalRound 3 and continuedRound 7 fire on rounds 2, 5
            // and 8, while round 9 is past 2+7. A zero interval fires every round in range, and a
            // zero duration never ends.
            if (round < info.startRound
                || (info.continuedRound > 0 && round >= info.startRound + info.continuedRound)
                || (info.intervalRound > 0 && (round - info.startRound) % info.intervalRound != 0)
                || !IsCondition(info.conditionList))
            {
                continue;
            }
            DefSkill.SkillData skillData = new DefSkill.SkillData();
            skillData.castingList = new List<DefSkill.SkillCasting>();
            // The casting entries are copied into a fresh SkillData, but each parList is shared by
            // reference, not copied.
            for (int j = 0; j < info.castingList.Count; j++)
            {
                DefSkill.SkillCasting casting = new DefSkill.SkillCasting();
                casting.function = info.castingList[j].function;
                casting.parList = info.castingList[j].parList;
                skillData.castingList.Add(casting);
            }
            List<PVEDef.GemSimpleData> gemList = PVEAiTools.GetOrderGemList();
            // The target cell is random, so position-based casts such as DelRow hit a random row.
            // At least one gem is needed, because the int Random.Range excludes its upper bound.
            PVEDef.GemSimpleData gem = gemList[Random.Range(0, gemList.Count)];
            Main.scene.fightPVE.skill.Casting((PVEDef.Controller)info.target, skillData, new Vector2(gem.col, gem.row));
            isCasting = true;
        }
        return isCasting;
    }

    private bool IsCondition(List<DefPVEPlayModel.LDCondition> _conditionList)
    {
        PVESkillEnableAi skillAi = Main.scene.fightPVE.ai.skillAi;
        for (int i = 0; i < _conditionList.Count; i++)
        {
            MethodInfo mi = skillAi.GetType().GetMethod(_conditionList[i].function);
            // Condition names with no matching public method count as passing. Each method
            // receives an empty SkillData and the entry's parameter list, and must return bool.
            if (mi != null && !(bool)mi.Invoke(skillAi, new object[] { new DefSkill.SkillData(), _conditionList[i].parList }))
            {
                return false;
            }
        }
        return true;
    }
}

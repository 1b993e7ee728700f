/*
 * Chooses the computer side's action each turn. GetSkillId keeps a batch of skill IDs in
 * skillListAi and hands them out one at a time, choosing a new batch by HP only when no unreleased
 * IDs remain. MoveGem asks moveGemAi for a matching swap and applies it through the controller.
 * skillGemPos is set from outside and read when a skill is cast.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 电脑方 AI：依血量选技能组，依序找能放的技能和它的目标珠；放不了技能就换珠
/// </summary>
public class PVEAi
{
    /// <summary>
    /// 血量在这个百分比以上用 hpHigher 的技能组，以下用 hpLower
    /// </summary>
    private const int HP_PERCENT = 50;

    public PVESkillEnableAi skillAi = new PVESkillEnableAi();
    public PVEMoveGemAi moveGemAi = new PVEMoveGemAi();

    private PVETargetMagicAi targetMagicAi = new PVETargetMagicAi();
    private PVESkillListAi skillListAi = new PVESkillListAi();
    /// <summary>
    /// Holds (-1, -1) until SetSkillGemPos is called.
    /// </summary>
    private Vector2 skillGemPos = Vector2.one * -1;

    public void SetSkillGemPos(Vector2 pos)
    {
        skillGemPos = pos;
    }

    public Vector2 GetSkillGemPos()
    {
        return skillGemPos;
    }

    /// <summary>
    /// 这回合要放的技能，0 为没有；技能组放完或放不下去才另选一组
    /// </summary>
    public int GetSkillId()
    {
        if (skillListAi.GetNotReleaseIdList().Count == 0)
        {
            PVEDef.PlayerData npc = Main.scene.fightPVE.data.GetPlayerData(PVEDef.Controller.NPC);
            // The integer test avoids rounding: hp 40 of maxHp 80 gives 4000 >= 4000, so exactly
            // half HP uses the higher-HP group.
            List<int> skillList = (npc.hp * 100 >= npc.maxHp * HP_PERCENT) ? targetMagicAi.GetUsableSkillArray(true) : targetMagicAi.GetUsableSkillArray();
            if (skillList == null)
            {
                return 0;
            }
            skillListAi.SetSkillAllIdList(skillList);
            skillListAi.ClearSkillRelease();
        }
        int skillId = skillListAi.GetUsableSkillId();
        if (skillId != 0)
        {
            skillListAi.AddSkillRelease(skillId);
        }
        return skillId;
    }

    /// <summary>
    /// 交换一对能消除的相邻珠子，没有就回 false
    /// </summary>
    public bool MoveGem()
    {
        PVEGem gem = Main.scene.fightPVE.gem;
        PVEDef.GemSimpleData gem0, gem1;
        if (!moveGemAi.GetMove(gem.GetGemSimpleDataList(), out gem0, out gem1))
        {
            return false;
        }
        Main.scene.fightPVE.controller.SwapGem(gem0.col, gem0.row, gem1.col, gem1.row);
        Debug.Log("PVE NPC move " + gem0.col + "," + gem0.row + " " + gem1.col + "," + gem1.row);
        return true;
    }
}

/*
 * Tracks a scripted sequence of NPC skills. skillAllIdList holds the sequence and
 * skillReleaseIdList the ones already used. GetUsableSkillId returns the first unused skill that
 * can be cast, and ends the sequence when none can.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVESkillListAi
{
    private List<int> skillAllIdList = new List<int>();
    private List<int> skillReleaseIdList = new List<int>();
    private bool isInSkillList;

    public PVESkillListAi()
    {
    }

    public int GetUsableSkillId()
    {
        var playerData = Main.scene.fightPVE.data.GetPlayerData(PVEDef.Controller.NPC);

        List<int> notReleaseIdList = this.GetNotReleaseIdList();
        for (int i = 0; i < notReleaseIdList.Count; i++)
        {
            // 如果可以释放的技能里包含了普通攻击，则进行技能小嘲讽
            if (notReleaseIdList[i] == 4)
            {
                // Id 4 is returned without the enable check and without setting isInSkillList.
                return notReleaseIdList[i];
            }

            var skillData = Main.config.skill.GetSkillData(notReleaseIdList[i]);

            if (Main.scene.fightPVE.ai.skillAi.IsSkillEnable(skillData.skillID))
            {
                isInSkillList = true;
                return skillData.skillID;
            }
        }

        // 所有列表技能释放结束，则切换到普通状态
        skillAllIdList.Clear();
        // SetSkillAllIdList and SetSkillReleaseIdList store the caller's lists themselves, so
        // these Clear calls also empty those lists; the 0 returned tells the caller no skill was
        // found.
        skillReleaseIdList.Clear();
        isInSkillList = false;
        return 0;
    }

    /// <summary>
    /// 获取没有释放的技能id列表
    /// </summary>
    public List<int> GetNotReleaseIdList()
    {
        var notReleaseIdList = new List<int>(this.skillAllIdList);
        for (int i = 0; i < this.skillReleaseIdList.Count; i++)
        {
            // Remove drops only the first match, so a full list of [1, 2, 2] with [2] released
            // leaves [1, 2].
            notReleaseIdList.Remove(this.skillReleaseIdList[i]);
        }
        return notReleaseIdList;
    }

    public void SetSkillAllIdList(List<int> skillAllIdList)
    {
        this.skillAllIdList = skillAllIdList;
    }

    public void SetSkillReleaseIdList(List<int> skillReleaseIdList)
    {
        this.skillReleaseIdList = skillReleaseIdList;
    }

    public void AddSkillRelease(int releaseId)
    {
        this.skillReleaseIdList.Add(releaseId);
    }

    public void ClearSkillRelease()
    {
        this.skillReleaseIdList.Clear();
    }
}

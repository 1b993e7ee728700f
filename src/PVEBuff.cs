/*
 * Keeps each active buff with its owner and remaining turns. Add looks the buff up as a skill row
 * and plays its effect. TurnStart gives the owner each buff's per-turn energy and counts its turns
 * down. IsStateNoMagic and GetBuffIdList answer queries for one side.
 */
using System.Collections.Generic;

/// <summary>
/// 双方的 buff。buff ID 是技能表的一条：round 为持续回合 (0 为整场)，roundValue 为每回合得到的能量，
/// magic 为 0 时这一方消珠得不到能量，effectID 为 type 2 的特效
/// </summary>
public class PVEBuff
{
    private struct BuffData
    {
        public PVEDef.Controller side;
        public DefSkill.SkillData skillData;
        public int round;
    }

    private List<BuffData> buffList = new List<BuffData>();

    public void Add(PVEDef.Controller side, int buffId)
    {
        BuffData buff = new BuffData();
        buff.side = side;
        buff.skillData = Main.config.skill.GetSkillData(buffId);
        // The counter is copied out of the skill row so it can be decremented per buff without
        // touching the config data.
        buff.round = buff.skillData.round;
        buffList.Add(buff);
        PVEEffect effect = Main.scene.fightPVE.effect;
        effect.casting.Casting(effect.CreateData(buff.skillData.effectID, 2, side));
    }

    public bool IsStateNoMagic(PVEDef.Controller side)
    {
        for (int i = 0; i < buffList.Count; i++)
        {
            if (buffList[i].side == side && buffList[i].skillData.skillID != 0 && buffList[i].skillData.haveMagic == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 回合开始：这一方的 buff 加每回合能量，持续回合减一，到 0 移除
    /// </summary>
    public void TurnStart(PVEDef.Controller side)
    {
        PVEData data = Main.scene.fightPVE.data;
        PVEDef.PlayerData playerData = data.GetPlayerData(side);
        // Walks backward so that RemoveAt does not shift entries not yet visited.
        for (int i = buffList.Count - 1; i >= 0; i--)
        {
            BuffData buff = buffList[i];
            if (buff.side != side)
            {
                continue;
            }
            playerData.redEnergy += buff.skillData.roundRed;
            playerData.blueEnergy += buff.skillData.roundBlue;
            playerData.yellowEnergy += buff.skillData.roundYellow;
            playerData.greenEnergy += buff.skillData.roundGreen;
            playerData.purpleEnergy += buff.skillData.roundPurple;
            // A round of 0 skips the decrement and stays. Round 2 drops to 1 this turn and is
            // removed next turn, after giving energy twice.
            if (buff.round > 0 && --buff.round == 0)
            {
                buffList.RemoveAt(i);
            }
            else
            {
                // BuffData is a struct, so the changed copy must be written back into the list.
                buffList[i] = buff;
            }
        }
        // Writes the updated energy totals back through PVEData.
        data.SetPlayerData(playerData);
    }

    /// <summary>
    /// 这一方身上的 buff ID
    /// </summary>
    public List<int> GetBuffIdList(PVEDef.Controller side)
    {
        List<int> idList = new List<int>();
        for (int i = 0; i < buffList.Count; i++)
        {
            if (buffList[i].side == side)
            {
                idList.Add(buffList[i].skillData.skillID);
            }
        }
        return idList;
    }
}

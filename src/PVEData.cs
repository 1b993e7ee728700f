/*
 * Stores both sides' PlayerData in an array indexed by the Controller value, filled once at
 * construction from the character and the fight's monster. Most changes read a side's entry,
 * modify it and write it back. TurnStart instead edits the shared skill list in place. Skill
 * checks and cooldowns match by skill ID within that side's own list.
 */
using System.Collections.Generic;

/// <summary>
/// 双方的战斗数据：血量、五色能量、技能冷却、装备
/// </summary>
public class PVEData
{
    /// <summary>
    /// Two slots, so the Controller values used for indexing must be 0 and 1.
    /// </summary>
    private PVEDef.PlayerData[] dataArray = new PVEDef.PlayerData[2];

    public PVEData()
    {
        Init();
    }

    /// <summary>
    /// 我方取自角色资料，电脑方取自关卡的怪物；能量从 0 开始
    /// </summary>
    private void Init()
    {
        DataCharacter character = Main.data.character;
        dataArray[(int)PVEDef.Controller.PLAYER] = Create(PVEDef.Controller.PLAYER, character.hp, character.skillArray, character.equipArray, character.equipLevelArray);
        DefMonster.MonsterData monster = Main.data.readyFight.GetMonsterData();
        dataArray[(int)PVEDef.Controller.NPC] = Create(PVEDef.Controller.NPC, (int)monster.hp, monster.skillArray, monster.equipArray, null);
    }

    /// <summary>
    /// Skill entries get only an ID, so their cooldown starts at 0 and every skill is ready on the
    /// first turn.
    /// </summary>
    private PVEDef.PlayerData Create(PVEDef.Controller _side, int _hp, int[] _skillArray, int[] _equipArray, int[] _equipLevelArray)
    {
        PVEDef.PlayerData data = new PVEDef.PlayerData();
        data.controller = _side;
        // maxHp starts equal to hp. PVEAi compares the two for its HP threshold.
        data.hp = data.maxHp = _hp;
        data.skillDataList = new List<PVEDef.SkillData>();
        // A null skill or equip array gives an empty list rather than null.
        for (int i = 0; _skillArray != null && i < _skillArray.Length; i++)
        {
            PVEDef.SkillData skill = new PVEDef.SkillData();
            skill.ID = _skillArray[i];
            data.skillDataList.Add(skill);
        }
        // 怪物装备没有等级，按 1 级
        data.equipDataList = new List<PVEDef.EquipData>();
        for (int i = 0; _equipArray != null && i < _equipArray.Length; i++)
        {
            PVEDef.EquipData equip = new PVEDef.EquipData();
            equip.ID = _equipArray[i];
            // The level array is read with the equip index, so it must be at least as long as the
            // equip array.
            equip.level = _equipLevelArray != null ? _equipLevelArray[i] : 1;
            data.equipDataList.Add(equip);
        }
        return data;
    }

    public PVEDef.PlayerData GetPlayerData(PVEDef.Controller _side)
    {
        return dataArray[(int)_side];
    }

    public void SetPlayerData(PVEDef.PlayerData _data)
    {
        dataArray[(int)_data.controller] = _data;
    }

    /// <summary>
    /// 电脑方技能剩余冷却，不在技能栏的为 0
    /// </summary>
    public int GetNpcSkillCd(int _skillId)
    {
        return GetSkillCd(PVEDef.Controller.NPC, _skillId);
    }

    /// <summary>
    /// 技能栏里的技能冷却完、五色能量都够
    /// </summary>
    public bool IsSkillEnable(PVEDef.Controller _side, DefSkill.SkillData _skillData)
    {
        PVEDef.PlayerData data = dataArray[(int)_side];
        // A skill missing from the side's list reads as cooldown 0, so only energy decides it.
        return GetSkillCd(_side, _skillData.skillID) == 0 && data.redEnergy >= _skillData.red && data.blueEnergy >= _skillData.blue && data.yellowEnergy >= _skillData.yellow
            && data.greenEnergy >= _skillData.green && data.purpleEnergy >= _skillData.purple;
    }

    private int GetSkillCd(PVEDef.Controller _side, int _skillId)
    {
        List<PVEDef.SkillData> skillList = dataArray[(int)_side].skillDataList;
        for (int i = 0; i < skillList.Count; i++)
        {
            if (skillList[i].ID == _skillId)
            {
                return skillList[i].cd;
            }
        }
        // Not found gives 0, which callers treat as ready.
        return 0;
    }

    /// <summary>
    /// 放技能：扣五色能量，技能栏里的技能进入冷却
    /// </summary>
    public void UseSkill(PVEDef.Controller _side, DefSkill.SkillData _skillData)
    {
        PVEDef.PlayerData data = dataArray[(int)_side];
        data.redEnergy -= _skillData.red;
        data.blueEnergy -= _skillData.blue;
        data.yellowEnergy -= _skillData.yellow;
        data.greenEnergy -= _skillData.green;
        data.purpleEnergy -= _skillData.purple;
        // Every entry with this ID gets the cooldown. With cd 3, the skill reads 2, 1 and then 0
        // over that side's next three turn starts, and only then is usable again.
        for (int i = 0; i < data.skillDataList.Count; i++)
        {
            if (data.skillDataList[i].ID == _skillData.skillID)
            {
                PVEDef.SkillData skill = data.skillDataList[i];
                skill.cd = _skillData.cd;
                data.skillDataList[i] = skill;
            }
        }
        dataArray[(int)_side] = data;
    }

    /// <summary>
    /// 回合开始：这一方的技能冷却减一
    /// </summary>
    public void TurnStart(PVEDef.Controller _side)
    {
        // The list object is shared with the stored entry, so editing its items needs no
        // write-back of the entry.
        List<PVEDef.SkillData> skillList = dataArray[(int)_side].skillDataList;
        for (int i = 0; i < skillList.Count; i++)
        {
            PVEDef.SkillData skill = skillList[i];
            // Stops at 0, so a cooldown never goes negative.
            if (skill.cd > 0)
            {
                skill.cd--;
                skillList[i] = skill;
            }
        }
    }

    /// <summary>
    /// 消除一颗珠子的能量：0 红 1 蓝 2 黄 3 绿 9 紫，其他类型没有
    /// </summary>
    public void AddEnergy(PVEDef.Controller _side, int _gemType)
    {
        PVEDef.PlayerData data = dataArray[(int)_side];
        switch (_gemType)
        {
            case 0:
                data.redEnergy++;
                break;
            case 1:
                data.blueEnergy++;
                break;
            case 2:
                data.yellowEnergy++;
                break;
            case 3:
                data.greenEnergy++;
                break;
            case 9:
                data.purpleEnergy++;
                break;
        }
        // Gem types not in the switch leave the data unchanged.
        dataArray[(int)_side] = data;
    }
}

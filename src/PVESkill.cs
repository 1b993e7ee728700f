/*
 * Carries out a skill. For each casting entry, it calls the public method with the matching name
 * and passes the entry's parameter list. The chosen cell and the caster are stored first, because
 * those methods read them. Each method may add cells to the shared delete list or extend the
 * effect record. Start and cast effects are played around the entries, then the UI is refreshed;
 * the queued cells are not removed here.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 施放技能：技能表 casting 的方法名 (DelRow/DelCol/DelGem/ChangeGem/Harm) 在这里按名字执行，
/// 要消的珠子放进 delete，控制器接着走消除
/// </summary>
public class PVESkill
{
    /// <summary>
    /// This is (-1,-1) until the first cast; after that it keeps the last cast's position.
    /// </summary>
    private Vector2 selectGemPos = Vector2.one * -1;
    private PVEDef.Controller caster;
    private DefEffect.SkillBuffEffectData effectData;

    /// <summary>
    /// 技能选中的珠子 (x 列 y 行)，-1 为没有
    /// </summary>
    public Vector2 GetSelectGemPos()
    {
        return selectGemPos;
    }

    public void Casting(PVEDef.Controller _side, DefSkill.SkillData _skillData, Vector2 _pos)
    {
        caster = _side;
        selectGemPos = _pos;
        PVEEffect effect = Main.scene.fightPVE.effect;
        effectData = effect.CreateData(_skillData.effectID, 1, _side);
        effect.casting.SkillStartCasting(effectData);
        if (_skillData.castingList != null)
        {
            for (int i = 0; i < _skillData.castingList.Count; i++)
            {
                // Unknown names are skipped without error. The parameters are passed as a single
                // List<int> argument, so every casting method must take exactly that.
                MethodInfo mi = GetType().GetMethod(_skillData.castingList[i].function);
                if (mi != null)
                {
                    mi.Invoke(this, new object[] { _skillData.castingList[i].parList });
                }
            }
        }
        effect.casting.Casting(effectData);
        Main.scene.fightPVE.ui.UpdateUi();
    }

    /// <summary>
    /// 消除选中的那一行
    /// </summary>
    public void DelRow(List<int> _parList)
    {
        // The Vector2 coordinate is truncated to int; positions come from whole cell numbers.
        int row = (int)selectGemPos.y;
        for (int col = 0; col < PVEGrid.COUNT; col++)
        {
            Delete(col, row);
        }
        // The effect record is replaced by the returned one, so each casting entry builds on the
        // record left by the previous entry.
        effectData = Main.scene.fightPVE.effect.effectData.AddRow(row, effectData);
    }

    /// <summary>
    /// 消除选中的那一列
    /// </summary>
    public void DelCol(List<int> _parList)
    {
        int col = (int)selectGemPos.x;
        for (int row = 0; row < PVEGrid.COUNT; row++)
        {
            Delete(col, row);
        }
        effectData = Main.scene.fightPVE.effect.effectData.AddCol(col, effectData);
    }

    /// <summary>
    /// 消除选中的珠子
    /// </summary>
    public void DelGem(List<int> _parList)
    {
        Delete((int)selectGemPos.x, (int)selectGemPos.y);
        effectData = Main.scene.fightPVE.effect.effectData.AddGem((int)selectGemPos.x, (int)selectGemPos.y, effectData);
    }

    /// <summary>
    /// 选中的珠子变成 _parList[0] 类型
    /// </summary>
    public void ChangeGem(List<int> _parList)
    {
        Main.scene.fightPVE.gem.ChangeType((int)selectGemPos.x, (int)selectGemPos.y, _parList[0]);
        effectData = Main.scene.fightPVE.effect.effectData.AddGem((int)selectGemPos.x, (int)selectGemPos.y, effectData);
    }

    /// <summary>
    /// 对方扣 _parList[0] 血
    /// </summary>
    public void Harm(List<int> _parList)
    {
        PVEData data = Main.scene.fightPVE.data;
        PVEDef.PlayerData target = data.GetPlayerData(caster == PVEDef.Controller.PLAYER ? PVEDef.Controller.NPC : PVEDef.Controller.PLAYER);
        // Clamps at zero. For example, hp 30 with damage 50 gives 0, and damage 10 gives 20.
        target.hp = target.hp > _parList[0] ? target.hp - _parList[0] : 0;
        // target is a struct copy, so the change only takes effect through SetPlayerData.
        data.SetPlayerData(target);
    }

    private void Delete(int _col, int _row)
    {
        // Empty cells are skipped, because Add reads the gem's type.
        if (Main.scene.fightPVE.gem.GetGem(_col, _row) != null)
        {
            Main.scene.fightPVE.delete.Add(_col, _row);
        }
    }
}

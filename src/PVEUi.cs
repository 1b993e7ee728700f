/*
 * The fight HUD. InitSkill creates one clickable icon for each of our side's skills. UpdateUi
 * rewrites both sides' hp, five energies and buff ids, plus the round and the acting side.
 * UpdateUi only reads the current data, so it has to be called after changes such as skill casts
 * and reconnects.
 */
using UnityEngine;

/// <summary>
/// PVE 战斗界面：双方血量、五色能量 (红,蓝,黄,绿,紫)、buff、回合、我方技能按钮 (Skill + 技能ID)；带调试面板 UIBaseInfoTest
/// </summary>
public class PVEUi : MonoBehaviour
{
    public UILabel playerHp;
    public UILabel playerEnergy;
    public UILabel playerBuff;
    public UILabel npcHp;
    public UILabel npcEnergy;
    public UILabel npcBuff;
    public UILabel turn;
    public UIBaseInfoTest baseInfoTest;

    public void InitSkill()
    {
        foreach (PVEDef.SkillData skill in Main.scene.fightPVE.data.GetPlayerData(PVEDef.Controller.PLAYER).skillDataList)
        {
            GameObject go = new GameObject("Skill" + skill.ID);
            go.transform.parent = transform;
            go.AddComponent<UISprite>().spriteName = Main.config.skill.GetSkillData(skill.ID).icoID;
            int skillId = skill.ID;
            // The lambda captures skillId, so each icon sends its own skill's id to the
            // controller.
            UIEventListener.Get(go).onClick = obj => Main.scene.fightPVE.controller.PlayerSkill(skillId);
        }
    }

    public void UpdateUi()
    {
        SetInfo(PVEDef.Controller.PLAYER, playerHp, playerEnergy, playerBuff);
        SetInfo(PVEDef.Controller.NPC, npcHp, npcEnergy, npcBuff);
        PVEPlayer player = Main.scene.fightPVE.player;
        // The enum prints as its name, giving text such as "5 NPC".
        turn.text = player.round + " " + player.GetCurrentPlayer();
    }

    private void SetInfo(PVEDef.Controller _side, UILabel _hp, UILabel _energy, UILabel _buff)
    {
        PVEDef.PlayerData data = Main.scene.fightPVE.data.GetPlayerData(_side);
        _hp.text = data.hp + "/" + data.maxHp;
        // The order is red, blue, yellow, green, purple; for example, "3,0,2,0,1".
        _energy.text = data.redEnergy + "," + data.blueEnergy + "," + data.yellowEnergy + "," + data.greenEnergy + "," + data.purpleEnergy;
        _buff.text = string.Join(",", Main.scene.fightPVE.buff.GetBuffIdList(_side));
    }
}

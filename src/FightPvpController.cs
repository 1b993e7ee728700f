/*
 * At match start, fills the PVP header from the ready-fight data. It hides the network warning,
 * writes both names and HP, and sets the first-mover label.
 */
using UnityEngine;

/// <summary>
/// PVP 开局：把 DataReadyFight 的双方资料和先手放到头像栏
/// </summary>
public class FightPvpController
{
    public void ConnectStart()
    {
        DataReadyFight readyFight = Main.data.readyFight;
        DefMonster.MonsterData target = readyFight.GetMonsterData();
        FightHead head = Main.scene.fight.ui.head;
        head.CloseNetWarning();
        head.selfName.text = Main.data.character.name;
        head.selfHp.text = readyFight.GetPvpSelfData().hp.ToString();
        head.enemyName.text = target.des;
        head.enemyHp.text = target.hp.ToString();
        // The ID from GetFirstActive is compared with the character ID, and any other value names
        // the enemy as first.
        head.first.text = (readyFight.GetFirstActive() == Main.data.character.ID ? head.selfName : head.enemyName).text;
        Debug.Log("PvP start " + readyFight.GetInstanceId() + " " + target.des + " cells " + readyFight.GetPVPGemStartArray().Length);
    }
}

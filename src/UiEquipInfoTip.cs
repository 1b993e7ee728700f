/*
 * Tooltip for an equipment item with its icon, name, optional level and a drop source. SetInfo
 * finds the first battle whose boss carries the equipment. It shows the drop tip only when one is
 * found, then opens the tooltip.
 */
using UnityEngine;

/// <summary>
/// 装备(宝物)详情提示, 带掉落关卡
/// </summary>
public class UiEquipInfoTip : MonoBehaviour
{
    public UITexture texIcon;
    public UILabel labName;
    public UILabel labLevel;
    public DropUiTipItem dropTip;
    public GameObject btnCloseTip;

    void Start()
    {
        UIEventListener.Get(btnCloseTip).onClick = _close;
    }

    /// <summary>
    /// 参数同技能提示 UiSkillInfoTip.SetInfo
    /// </summary>
    public void SetInfo(DefEquip.EquipData data, bool isShowLevel = true, bool b2 = false, bool b3 = false)
    {
        texIcon.mainTexture = Main.netResource.GetImageFromAB(data.ID);
        labName.text = data.name;
        labLevel.text = isShowLevel ? "Lv." + data.level : string.Empty;
        // A battle id of 0 means no drop source, which hides the drop tip.
        int battleId = _getDropBattle(data.ID);
        dropTip.gameObject.SetActive(battleId != 0);
        if (battleId != 0)
        {
            dropTip.SetInfo(battleId);
        }
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 掉落来源: 第一个守关怪带着这件装备的关卡, 没有为 0
    /// </summary>
    private int _getDropBattle(int equipId)
    {
        // Battles are checked in config list order, so if several bosses carry the item the
        // earliest listed battle wins.
        foreach (DefChapter.BattleData battle in Main.config.chapter.GetBattleDataList())
        {
            int[] equips = Main.config.chapter.GetMonsterData(battle.bossID).equipArray;
            // A boss with a null equipment array is skipped instead of throwing.
            if (equips != null && System.Array.IndexOf(equips, equipId) >= 0)
            {
                return battle.ID;
            }
        }
        return 0;
    }

    private void _close(GameObject obj)
    {
        gameObject.SetActive(false);
    }
}

/*
 * One entry of the stage list: SetInfo keeps the battle record and the owning list and fills the
 * labels, and clicking an unlocked entry selects its battle in the list.
 */
using UnityEngine;

/// <summary>
/// 关卡列表的一项: 名字、图片、得星和是否开放, 点击选中这一关
/// </summary>
public class UiStageItem : MonoBehaviour
{
    public DefChapter.BattleData battleInfo;
    public UILabel labName;
    public UITexture texIcon;
    public UILabel labStar;
    public GameObject objLock;

    private UiPagePveStageList list;

    public void SetInfo(DefChapter.BattleData data, UiPagePveStageList list)
    {
        battleInfo = data;
        this.list = list;
        // 列表按子物体序号找项, 所以每项都放在 itemParent 下
        transform.parent = list.itemParent;
        // E.g. battle index 2 named Forest reads "2.Forest".
        labName.text = string.Format("{0}.{1}", Main.config.chapter.GetBattleIndex(data.ID), data.name);
        texIcon.mainTexture = Main.netResource.GetImageFromAB(data.iconID);
        SetStarInfo();
    }

    public void SetStarInfo()
    {
        labStar.text = string.Format("{0}/3", Main.data.chapter.GetBattleData(battleInfo.ID).star);
        // The entry is locked while the player's chapter data lacks this battle, and OnClick
        // ignores locked entries.
        objLock.SetActive(!Main.data.chapter.AllBattleContainId(battleInfo.ID));
    }

    void OnClick()
    {
        if (!objLock.activeSelf)
        {
            Main.sound.PlayBtnAudio();
            list.SetBattleId(battleInfo.ID);
        }
    }
}

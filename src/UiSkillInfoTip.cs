/*
 * Skill detail popup: SetInfo fills the icon, name, level and description from one skill record
 * and shows the popup, and the close button hides it again.
 */
using UnityEngine;

/// <summary>
/// 技能详情提示
/// </summary>
public class UiSkillInfoTip : MonoBehaviour
{
    public UITexture texIcon;
    public UILabel labName;
    public UILabel labLevel;
    public UILabel labDes;
    public GameObject btnCloseTip;

    void Start()
    {
        UIEventListener.Get(btnCloseTip).onClick = _close;
    }

    /// <summary>
    /// isShowLevel: 玩家的技能显示等级, 关卡怪物的不显示; 后两个参数调用方都传 false, 不用
    /// </summary>
    public void SetInfo(DefSkill.SkillData data, bool isShowLevel = true, bool b2 = false, bool b3 = false)
    {
        texIcon.mainTexture = Main.netResource.GetImageFromAB(data.icoID);
        labName.text = data.name;
        // With isShowLevel false the level label is emptied; otherwise level 3 reads "Lv.3".
        labLevel.text = isShowLevel ? "Lv." + data.level : string.Empty;
        labDes.text = data.des;
        gameObject.SetActive(true);
    }

    private void _close(GameObject obj)
    {
        gameObject.SetActive(false);
    }
}

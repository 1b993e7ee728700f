/*
 * Shows a skill icon looked up by its icoID name and hides the texture when skillID is 0. A click
 * passes this icon to clickFun when one is set.
 */
using UnityEngine;

/// <summary>
/// 技能图标, 技能ID为0时是空格子; 点击时回调 clickFun
/// </summary>
public class IcoSkill : MonoBehaviour
{
    public delegate void Click(IcoSkill ico);

    public Click clickFun;
    public UITexture texIcon;

    private DefSkill.SkillData data;

    public void SetInfo(DefSkill.SkillData data)
    {
        this.data = data;
        texIcon.mainTexture = Main.netResource.GetImageFromAB(data.icoID);
        // Visibility depends on skillID, not on whether icoID matched an asset in the bundles.
        texIcon.gameObject.SetActive(data.skillID != 0);
    }

    public DefSkill.SkillData GetData()
    {
        return data;
    }

    void OnClick()
    {
        if (clickFun != null)
        {
            clickFun(this);
        }
    }
}

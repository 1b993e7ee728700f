/*
 * Shows an equipment icon looked up by ID in the downloaded bundles and hides the texture for ID
 * 0. A click passes this icon to clickFun when one is set.
 */
using UnityEngine;

/// <summary>
/// 装备图标, 装备ID为0时是空格子; 点击时回调 clickFun
/// </summary>
public class IcoEquip : MonoBehaviour
{
    public delegate void Click(IcoEquip ico);

    public Click clickFun;
    public UITexture texIcon;

    private DefEquip.EquipData data;

    public void SetInfo(DefEquip.EquipData data)
    {
        this.data = data;
        // The texture is assigned even for an empty slot. Only the object's active state hides it.
        texIcon.mainTexture = Main.netResource.GetImageFromAB(data.ID);
        texIcon.gameObject.SetActive(data.ID != 0);
    }

    public DefEquip.EquipData GetData()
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

/*
 * One VIP privilege row: SetInfo copies the record's sprite name and description into the row.
 */
using UnityEngine;

/// <summary>
/// VIP特权的一行
/// </summary>
public class UiVipItem : MonoBehaviour
{
    public UISprite sprIcon;
    public UILabel labDes;

    public void SetInfo(DefShop.VipItemData data)
    {
        sprIcon.spriteName = data.itemIcon;
        labDes.text = data.itemDes;
    }
}

/*
 * Popup showing an obtained item. SetInfo looks up the goods config for the item id, shows its
 * icon, name and "x" count, and opens the popup. The close button hides it.
 */
using UnityEngine;

/// <summary>
/// 获得物品弹框
/// </summary>
public class UiGetItem : MonoBehaviour
{
    public UITexture texIcon;
    public UILabel labName;
    public UILabel labCount;
    public GameObject btnCloseGet;

    void Start()
    {
        UIEventListener.Get(btnCloseGet).onClick = _close;
    }

    public void SetInfo(int itemId, int count)
    {
        // The item id must exist in goods config, since goods is used without a null check.
        DefGoods.GoodsData goods = Main.config.goods.GetGoodsData(itemId);
        texIcon.mainTexture = Main.netResource.GetImageFromAB(goods.resID);
        labName.text = goods.name;
        labCount.text = "x" + count;
        gameObject.SetActive(true);
    }

    private void _close(GameObject obj)
    {
        gameObject.SetActive(false);
    }
}

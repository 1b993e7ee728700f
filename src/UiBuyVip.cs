/*
 * VIP entry in the charge screen. Clicking it opens the VIP details. SetPrice shows the store
 * price for the first type-3 charge item's payId, or nothing if the price dictionary is not loaded
 * or lacks that id. UiPageShop.ShowChargeInfo calls SetPrice again once prices arrive.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 充值界面里的VIP项: 显示商店价格, 点开VIP详情
/// </summary>
public class UiBuyVip : MonoBehaviour
{
    public UiVipInfo vipInfo;
    public UILabel labPrice;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick = _click;
        SetPrice();
    }

    private void _click(GameObject obj)
    {
        Main.sound.PlayBtnAudio();
        ShowVipInfo();
    }

    public void SetPrice()
    {
        // Assumes config has at least one charge entry of type 3; the first one's payId is the
        // price key.
        string payId = Main.config.shop.GetChargeDataByType(3)[0].payId;
        Dictionary<string, string> priceDic = Main.monoTool.shopItemPriceDic;
        labPrice.text = priceDic != null && priceDic.ContainsKey(payId) ? priceDic[payId] : string.Empty;
    }

    public void ShowVipInfo()
    {
        vipInfo.gameObject.SetActive(true);
    }
}

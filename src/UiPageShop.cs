using UnityEngine;

/// <summary>
/// 商店页面: 特殊抽卡、开箱结果和充值
/// </summary>
public class UiPageShop : UiPageBase
{
    public UiSpecialLottery specialLottery;
    public UiOpenShopBox openShopBox;
    public UiCharge uiCharge;

    /// <summary>
    /// 打开充值
    /// </summary>
    public void ShowMeTheMoney()
    {
        uiCharge.gameObject.SetActive(true);
    }

    /// <summary>
    /// 商店价格取到后刷新
    /// </summary>
    public void ShowChargeInfo()
    {
        uiCharge.uiBuyVip.SetPrice();
    }
}

using UnityEngine;

/// <summary>
/// 商店开箱界面, 其中是特殊抽卡的结果界面
/// </summary>
public class UiOpenShopBox : MonoBehaviour
{
    public UiSpecialLotteryItems specialLotteryItems;
}

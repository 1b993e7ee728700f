/*
 * Shop button for the special draw: the label shows the price from shop row boxId, the free badge
 * follows the bag, and a click either draws or opens the top-up prompt for the missing gold.
 */
using UnityEngine;

/// <summary>
/// 商店的特殊抽卡: 价格、免费次数, 金币或免费次数够时抽卡
/// </summary>
public class UiSpecialLottery : MonoBehaviour
{
    /// <summary>
    /// 商店表中特殊抽卡的箱子
    /// </summary>
    public int boxId = 1;
    public UILabel labPrice;
    public GameObject objFree;
    public GameObject btnSpecialLottery;

    void Start()
    {
        UIEventListener.Get(btnSpecialLottery).onClick = _lotteryClick;
        Main.monoTool.AddBtnSound(btnSpecialLottery, "Sound/ButtonDown");
        SetIsFree();
    }

    /// <summary>
    /// [0] 显示的花费, [1] 名字, [2] 需要的金币
    /// </summary>
    public string[] GetLotInfo()
    {
        DefShop.ShopData data = Main.config.shop.GetDataById(boxId);
        return new string[] { data.boxPrice.ToString(), data.boxName, data.boxPrice.ToString() };
    }

    /// <summary>
    /// 有免费次数时显示免费标记
    /// </summary>
    public void SetIsFree()
    {
        objFree.SetActive(Main.data.bag.IsFreeSpecialLottery());
        labPrice.text = GetLotInfo()[0];
    }

    private void _lotteryClick(GameObject obj)
    {
        Main.sound.PlayBtnAudio();
        // E.g. price 300 with 120 gold gives lackGold 180 for the prompt; at 300 gold or more it
        // is zero or less and the draw goes ahead, as it does whenever a free draw is left.
        int lackGold = int.Parse(GetLotInfo()[2]) - Main.data.bag.GetGoldCount();
        if (Main.data.bag.IsFreeSpecialLottery() || lackGold <= 0)
        {
            Main.cmd.lottery.SpecialLottery();
        }
        else
        {
            Main.scene.ui.GoCharge.ShowGoCharge(GetComponent<UIPanel>(), UiGoLocation.GoType.MONEY, lackGold);
        }
    }
}

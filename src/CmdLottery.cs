/*
 * Sends the special lottery request with no body. Any 8xx reply opens the shop's box and fills its
 * special-lottery view with the returned Reward.
 */
using VALBEZA;

/// <summary>
/// 特殊抽卡: 用免费抽卡券或金币, 回复四个道具并打开结果界面
/// </summary>
public class CmdLottery
{
    public void SpecialLottery()
    {
        Main.net.Send(CmdId.SPECIAL_LOTTERY, null);
    }

    public void Receive(int cmd, byte[] frame)
    {
        UiOpenShopBox box = Main.scene.ui.pageShop.openShopBox;
        box.gameObject.SetActive(true);
        box.specialLotteryItems.gameObject.SetActive(true);
        box.specialLotteryItems.SetInfo(box, NetSocket.Read<Reward>(frame));
    }
}

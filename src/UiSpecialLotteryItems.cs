/*
 * Drives the special lottery result window. SetInfo builds four item slots, gives them the reward,
 * fills the cost labels and decides whether the draw-again button can be used. The background
 * listener then moves through timed stages: after one second a tap shows segment info, and 2.5
 * seconds later a tap starts the segment fly. Each handler clears itself, so one tap runs one
 * stage. Drawing again sends the lottery command and detaches both listeners until SetInfo's
 * timers set them again.
 */
using UnityEngine;
using VALBEZA;
using System.Collections.Generic;

public class UiSpecialLotteryItems : UiLottery
{
    public UISprite sprWindowTrans;
    public GameObject[] effectObjs;
    public UILabel labLotteryCount;
    public UILabel labItemName;
    public UIEventListener lotteryAgain;
    
    /// <summary>
    /// Holds four fixed local positions in two rows of two, spaced 250 units apart both across and
    /// down, so four slots are created.
    /// </summary>
    private readonly Vector3[] itemPos = new Vector3[] { new Vector3(-125f, 280f, 0f),
                                                         new Vector3(125f, 280f, 0f),
                                                         new Vector3(-125f, 0f, 0f),
                                                         new Vector3(125f, 0f, 0f)};
    private Reward reward;

    void Start()
    {
        lotteryAgain.onClick = _lotteryAgain;
    }

    private void _initBoxItem()
    {
        // Slots are built only when the list is null or empty; a later call reuses the existing
        // slots.
        if (boxItemList == null || boxItemList.Count == 0)
        {
            boxItemList = new List<UiOpenBoxItem>();
            for (int i = 0; i < itemPos.Length; i++)
            {
                // Each copy of the BoxItem template becomes a sibling of the template under the
                // same parent.
                GameObject item = NGUITools.AddChild(BoxItem.transform.parent.gameObject, BoxItem.gameObject);
                item.SetActive(true);
                item.transform.localPosition = itemPos[i];
                boxItemList.Add(item.GetComponent<UiOpenBoxItem>());
            }
        }
    }


    private void _lotteryAgain(GameObject obj)
    {
        Main.cmd.lottery.SpecialLottery();
        // With both handlers cleared, further taps do nothing, so one tap sends one request.
        lotteryAgain.onClick = null;
        backListener.onClick = null;
    }

    private void _enableBtnLot()
    {
        lotteryAgain.GetComponent<UISprite>().spriteName = "dabut";
        lotteryAgain.onClick = _lotteryAgain;
    }
    
    public void SetInfo(UiOpenShopBox openShopBox, Reward reward)
    {   
        _initBoxItem();
        for (int i = 0; i < effectObjs.Length; i++)
        {
            effectObjs[i].SetActive(true);
        }

        this.reward = reward;


        string[] lotInfo = Main.scene.ui.pageShop.specialLottery.GetLotInfo();
        
        // lotInfo is read by index: 0 is the displayed cost, 1 the item name and 2 the gold
        // needed. int.Parse throws if either number text is not an integer.
        int costGold = int.Parse(lotInfo[0]);

        labLotteryCount.text = costGold.ToString();
        labItemName.text = lotInfo[1];
        
        _showItemInfo();

        int needGold = int.Parse(lotInfo[2]);

        // A free draw is used up here by lowering its count by one, and only then is affordability
        // checked.
        if (Main.data.bag.IsFreeSpecialLottery())
        {
			Main.data.bag.AddCount(DataBag.FREE_SPECIAL_LOTTERY_ID, -1);
        }

        Main.scene.ui.pageShop.specialLottery.SetIsFree();
        //判断是否可以抽卡
        if (Main.data.bag.GetGoldCount() < needGold && (!Main.data.bag.IsFreeSpecialLottery()))
        {//没有足够的金币
			// The button is greyed out only when gold is short and no free draw is left. For
			// example, 80 gold against 100 needed with no free draw disables it; otherwise it is
			// re-enabled after half a second.
			lotteryAgain.GetComponent<UISprite>().spriteName = "dabuthui";
			lotteryAgain.onClick = null;
        }
        else
        {
            Invoke("_enableBtnLot",0.5f);
        }

        addSegTween();
    }

    private void _showItemInfo()
    {
        List<Item> items = new List<Item>();

        // The full reward list goes to every slot, not one item per slot.
        items.AddRange(reward.items);
        
        //最多显示4个物品信息
        for (int i = 0; i < boxItemList.Count; i++)
        {
            boxItemList[i].SetInfo(this, items);
        }

        for (int i = 0; i < effectObjs.Length; i++)
        {
            effectObjs[i].SetActive(false);
        }

        // Background taps do nothing for one second after the items appear.
        Invoke("_bgClickShowSegInfo", 1f);
    }

    private void _bgClickShowSegInfo()
    {
        backListener.onClick = _showSegInfo;
    }

    private void _showSegInfo(GameObject obj)
    {
        backListener.onClick = null;
        setSegmentInfo(boxItemList);
        Invoke("_bgClickSegFly", 2.5f);
    }

    private void _bgClickSegFly()
    {
        // Assigns the overload that takes a GameObject; Invoke calls the parameterless method of
        // the same name by its string.
        backListener.onClick =_bgClickSegFly;
    }

    private void _bgClickSegFly(GameObject obj)
    {
        clickSegFly();
        backListener.onClick = null;
    }

    public void SetWindowsTrans()
    {
        // Sets the window sprite's alpha to zero, so it becomes fully invisible.
        sprWindowTrans.alpha = 0f;
    }
}

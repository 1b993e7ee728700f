/*
 * One card in a lottery result. SetInfo finds this card's position in the owner's card list and
 * takes the reward at that index. It hides the card when there are fewer rewards, and decides
 * whether the reward is a skill or equipment segment. ShowSegment reveals the count and plays the
 * card effect. SegFly sends a copy of the count to the top bar, where arrival destroys the copy
 * and refreshes the matching segment total.
 */
using System.Collections.Generic;
using VALBEZA;
using UnityEngine;

/// <summary>
/// 抽卡结果的一张卡: 按自己在卡片列表中的位置取奖励, 显示卡片和碎片数, 碎片飞到顶栏
/// </summary>
public class UiOpenBoxItem : MonoBehaviour
{
    public UiSpecialLotteryItem card;
    public UILabel labSegment;

    private Item item;
    private bool isSkill;

    public void SetInfo(UiLottery owner, List<Item> items)
    {
        int index = owner.boxItemList.IndexOf(this);
        // Cards beyond the reward count stay hidden, so 5 cards with 3 rewards show only the first
        // three.
        gameObject.SetActive(index < items.Count);
        labSegment.gameObject.SetActive(false);
        if (index < items.Count)
        {
            item = items[index];
            // 物品表里的是技能碎片, 否则是装备
            isSkill = Main.config.goods.GetGoodsData(item.id).ID != 0;
            card.SetBaseInfo(item.id);
        }
    }

    public void ShowSegment()
    {
        // Uses the item stored by SetInfo, so SetInfo must run first.
        labSegment.text = "x" + item.count;
        labSegment.gameObject.SetActive(true);
        card.ShowItemEffect();
    }

    /// <summary>
    /// 碎片数飞到顶栏对应的碎片处, 到达后顶栏的数字递增
    /// </summary>
    public void SegFly()
    {
        // A clone flies while the original label is hidden, so the card no longer shows the count
        // during the flight.
        GameObject seg = NGUITools.AddChild(labSegment.transform.parent.gameObject, labSegment.gameObject);
        seg.transform.localPosition = labSegment.transform.localPosition;
        labSegment.gameObject.SetActive(false);
        // NGUI calls _flyFinished by name with the clone as its one argument, so renaming the
        // method breaks the callback.
        EventDelegate ev = new EventDelegate(this, "_flyFinished");
        ev.parameters[0] = new EventDelegate.Parameter(seg);
        GameObject target = Main.scene.ui.topBar.GetSegment(isSkill, 0);
        // The flight takes 0.5 seconds from the label's world position to the top bar's segment
        // slot for this item kind.
        seg.AddComponent<EffectFly>().MoveStart(seg.transform.position, target.transform.position, 0.5f, ev, false);
    }

    private void _flyFinished(GameObject seg)
    {
        NGUITools.Destroy(seg);
        Main.scene.ui.topBar.UpdateBaseInfo(isSkill ? UiGoLocation.GoType.SKILL_SEGMENT : UiGoLocation.GoType.EQUIP_SEGMENT, 0);
    }
}

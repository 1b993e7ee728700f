/*
 * Base for lottery result screens. It holds the card list, a card template, the background
 * listener and a segment tween. Subclasses call setSegmentInfo to reveal segment counts on given
 * cards, and clickSegFly to send every listed card's segments to the top bar. addSegTween restarts
 * the segment tween from its start.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 抽卡结果界面基类: 卡片模板和卡片, 点背景推进; 抽到的碎片显示后飞到顶栏
/// </summary>
public class UiLottery : MonoBehaviour
{
    public List<UiOpenBoxItem> boxItemList;
    public UiOpenBoxItem BoxItem;
    public UIEventListener backListener;
    public TweenScale segTween;

    protected void setSegmentInfo(List<UiOpenBoxItem> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].ShowSegment();
        }
    }

    protected void clickSegFly()
    {
        for (int i = 0; i < boxItemList.Count; i++)
        {
            boxItemList[i].SegFly();
        }
    }

    protected void addSegTween()
    {
        // Rewinding first lets the tween replay from the start on each call instead of staying at
        // its end.
        segTween.ResetToBeginning();
        segTween.PlayForward();
    }
}

/*
 * Keeps the enabled birth points of a PVE battle in priority order and hands them out in turn.
 * InitBirth builds and sorts the list, and Start rewinds the cursor and each item's spawn
 * position. Each Birth call returns the next free point after the last one used, or null when none
 * is free.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVEBirth
{
    /// <summary>
    /// Cursor into itemList where the next Birth scan begins; it is back in 0..Count-1 after every
    /// Birth call.
    /// </summary>
    private int index;
    public PVEBirthItem currentItem;
    private List<PVEBirthItem> itemList = new List<PVEBirthItem>();

	public PVEBirth()
	{
		this.Init();
	}
	
	private void Init()
	{

	}
	public void Destroy()
	{
	}
	
	public void Run(float _time)
	{
	}

    public void InitBirth()
    {
        var battleBirthList = Main.data.readyFight.GetBattleBirthData();
        if (battleBirthList != null)
        {
            for (int i = 0; i < battleBirthList.Count; i++)
            {
                if (battleBirthList[i].isEnabled)
                {
                    var item = new PVEBirthItem();
                    item.SetInfo(battleBirthList[i]);
                    this.itemList.Add(item);
                }
            }
        }

        // Sorts ascending, so lower priority values are scanned first; items already in the list
        // from an earlier call are sorted along with the new ones.
        itemList.Sort((_item0, _item1) =>
        {
            var priority0 = _item0.GetData().priority;
            var priority1 = _item1.GetData().priority;
            return priority0.CompareTo(priority1);
        });
    }

    public void Start()
    {
        index = 0;
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].Reset();
        }
    }

    public PVEBirthItem Birth()
    {
        currentItem = null;
        var emptyCount = 0;
        // Scans on from the point after the last used one; on reaching the end it wraps to the start.
        for (int i = index; i < itemList.Count; i++)
        {
            if (itemList[i].IsCanBirth())
            {
                currentItem = itemList[i];
                index = i + 1;
                break;
            }
            else
            {
                index = i;
                emptyCount++;
                if (index == itemList.Count - 1)
                {
                    index = 0;
                    i = -1;
                }

                // Stops once every item has failed a single time. Example with 3 items, index 1
                // and none free: item 1 fails, item 2 fails and wraps to 0, item 0 fails,
                // emptyCount reaches 3 and null is returned.
                if (emptyCount == itemList.Count)
                {
                    break;
                }
            }
        }

        // Picking the last item leaves index equal to Count, so it wraps here for the next call.
        if (index == this.itemList.Count)
        {
            index = 0;
        }

        return this.currentItem;
    }
}

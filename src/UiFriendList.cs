/*
 * Builds the friend list UI. SetFriendList first destroys the rows from the previous call. It then
 * clones the objItem template under the template's parent once per friend. Each row is named with
 * the player id, labeled with name and PVP points, and stacked 100 units apart. Clicking a row
 * parses that name back into an id and requests the player's detail info.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 好友列表: 每个好友一行, 行以好友ID命名, 点击查看其战绩
/// </summary>
public class UiFriendList : MonoBehaviour
{
    public GameObject objItem;

    private List<GameObject> itemList = new List<GameObject>();

    public void SetFriendList(DataFriends.FriendInfo[] friends)
    {
        // Rows from any earlier call are destroyed first so repeated refreshes do not stack
        // duplicates.
        for (int i = 0; i < itemList.Count; i++)
        {
            NGUITools.Destroy(itemList[i]);
        }
        itemList.Clear();
        for (int i = 0; i < friends.Length; i++)
        {
            FriendLink friend = friends[i].friendLink;
            GameObject item = NGUITools.AddChild(objItem.transform.parent.gameObject, objItem);
            // The row name stores the player id, because _itemClick parses item.name back into the
            // id.
            item.name = friend.playerid.ToString();
            item.GetComponent<UILabel>().text = string.Format("{0}  {1}", friend.name, friend.pvppoint);
            // Rows go down from the template position, 100 units each: the first at y 0, the third
            // at y -200.
            item.transform.localPosition = new Vector3(0f, -100f * i, 0f);
            UIEventListener.Get(item).onClick = _itemClick;
            // The clone is activated explicitly, so the template itself can stay hidden.
            item.SetActive(true);
            itemList.Add(item);
        }
    }

    private void _itemClick(GameObject item)
    {
        Main.sound.PlayBtnAudio();
        // The flag is set before the detail request is sent, so it is already true when the reply
        // is handled.
        Main.data.friends.isShowControlFriend = true;
        Main.cmd.character.PlayerDetailInfo(int.Parse(item.name));
    }
}

/*
 * Keeps the client's friend state in memory: a friend list with an unread message counter per
 * friend, pending friend invites, and a log of chat lines. SetFriendList replaces the list from an
 * incoming array and carries each friend's counter over by player id. SetNewMsg and ClearMsg
 * adjust counters, and ResetFriendInfo updates presence. GetFriendList re-sorts the stored list in
 * place and returns that same list object. Only SetFriendList and SetInviteList create the friend
 * and invite lists, and several other methods use those lists without a null check.
 */
using VALBEZA;

using System;
using System.Collections.Generic;

public class DataFriends
{
    #region extra, struct info

    /// <summary>
    /// 离线
    /// </summary>
    public const int OFF_LINE = 0;
    /// <summary>
    /// 在线
    /// </summary>
    public const int ON_LINE = 1;

    /// <summary>
    /// Pairs a friend record with the number of chat messages counted for that friend. Because this
    /// is a struct, an entry read from friendList is a copy, so changing msgCount means writing a
    /// whole new value back into the list.
    /// </summary>
    public struct FriendInfo
    {
        public FriendLink friendLink;
        public int msgCount;
    }

    /// <summary>
    /// One stored chat line. GetChatInfoById matches a player against either fromId or targetId.
    /// </summary>
    public struct ChatInfo
    {
        public int fromId;
        public int targetId;
        public string chatInfo;
    }

    /// <summary>
    /// Null until the first SetFriendList. Its order changes every time GetFriendList runs.
    /// </summary>
    private List<FriendInfo> friendList;

    /// <summary>
    /// 知否显示脚本控件
    /// </summary>
    public bool isShowControlFriend;

    /// <summary>
    /// Created only by SetInviteList. ClearFriendInviteList, AddInviteItem and RemoveInviteList use
    /// it without a null check, so SetInviteList has to run first.
    /// </summary>
    private List<FriendLink> friendInviteList;

    /// <summary>
    /// Created on first use by AddFriendChat or GetChatInfoById. The code here only ever appends to
    /// it.
    /// </summary>
    private List<ChatInfo> chatInfoList;

    #endregion extra, struct info


    public DataFriends()
    {
        _init();
    }



    private void _init()
    {

    }

    public void Destroy()
    {
        
    }


    public void ClearFriendInviteList()
    {
        friendInviteList.Clear();
    }

    /// <summary>
    /// 保存好友信息
    /// </summary>
    /// <param name="friends"></param>
    public void SetFriendList(FriendLink[] friends)
    {
        if (null == friendList)
        {
            friendList = new List<FriendInfo>();
        }

        // The old entries are snapshotted before the clear so that unread counts can still be
        // looked up by player id. Friends missing from the new array drop out along with their
        // counts. New friends start at 0 because _getFriendById returns a default FriendInfo for
        // them.
        List<FriendInfo> oldList = new List<FriendInfo>(friendList);
        friendList.Clear();
        for (int i = 0, max = friends.Length; i < max; ++i)
        {
            FriendInfo friendinfo = new FriendInfo();
            // Example: the old list holds player 7 with msgCount 3, and the new array holds
            // players 7 and 9. The result is player 7 with 3 and player 9 with 0.
            friendinfo.msgCount = _getFriendById(oldList, friends[i].playerid).msgCount;
            friendinfo.friendLink = friends[i];
            friendList.Add(friendinfo);
        }
    }


    /// <summary>
    /// 根据ID获取好友信息
    /// </summary>
    /// <param name="infoList"></param>
    /// <param name="playerId"></param>
    /// <returns></returns>
    private FriendInfo _getFriendById(List<FriendInfo> infoList, int playerId)
    {
        // The not-found result is a default FriendInfo, with a null friendLink and msgCount 0.
        // SetFriendList relies on this to give newcomers a zero counter.
        FriendInfo friendInfo = new FriendInfo();
        for (int i = 0; i < infoList.Count; ++i)
        {
            if (infoList[i].friendLink.playerid == playerId)
            {
                return infoList[i];
            }
        }
        return friendInfo;
    }

    /// <summary>
    /// 保存好友邀请信息
    /// </summary>
    /// <param name="friends"></param>
    public List<FriendLink> SetInviteList(FriendLink[] friends)
    {
        // The stored list is rebuilt from a copy of the array, which drops any invites added
        // earlier through AddInviteItem. The caller gets back the stored list itself, so any
        // change the caller makes shows up here.
        friendInviteList = new List<FriendLink>(friends);
        return friendInviteList;
    }

    /// <summary>
    /// 添加一个好友邀请
    /// </summary>
    /// <param name="friendLink"></param>
    public void AddInviteItem(FriendLink friendLink)
    {
        int i = 0;
        // Linear scan for an invite with the same player id. If the loop runs to the end, i equals
        // Count and the invite is added.
        for (i = 0; i < friendInviteList.Count; i++)
        {
            if (friendInviteList[i].playerid == friendLink.playerid)
            {
                break;
            }
        }
        if (i == friendInviteList.Count)
        {
            friendInviteList.Add(friendLink);
        }
    }

    /// <summary>
    /// 获取好友邀请列表信息
    /// </summary>
    /// <returns></returns>
    public List<FriendLink> GetInviteList()
    {
        // Returns the live list, which is null before SetInviteList has run.
        return friendInviteList;
    }

    /// <summary>
    /// 获取好友列表
    /// 在线排序  有信息
    ///           没信息
    ///           离线
    /// status - 为0的为离线好友
    /// </summary>
    /// <returns></returns>
    public List<FriendInfo> GetFriendList()
    {
        // Three buckets give the display order: online friends with unread messages first, then
        // online friends without, then offline friends.
        List<FriendInfo> noMsgList = new List<FriendInfo>();
        List<FriendInfo> offLineList = new List<FriendInfo>();
        List<FriendInfo> onLineHasMsgList = new List<FriendInfo>();

        if (null != friendList)
        {
            for (int i = 0, max = friendList.Count; i < max; ++i)
            {
                // A friend counts as offline when type is OFF_LINE or status is 0; only type ON_LINE
                // with a nonzero status reaches the message buckets.
                if (OFF_LINE == friendList[i].friendLink.type
                    || 0 == friendList[i].friendLink.status)
                {
                    offLineList.Add(friendList[i]);
                }
                else if(0 == friendList[i].msgCount)
                {
                    noMsgList.Add(friendList[i]);
                }
                else
                {
                    onLineHasMsgList.Add(friendList[i]);
                }

            }

            // Both online buckets put the highest pvppoint first. The comparison subtracts x from
            // y, so the larger y sorts ahead.
            onLineHasMsgList.Sort(delegate(FriendInfo x, FriendInfo y) { return y.friendLink.pvppoint - x.friendLink.pvppoint; });
            noMsgList.Sort(delegate(FriendInfo x, FriendInfo y) { return y.friendLink.pvppoint - x.friendLink.pvppoint; });
            // Offline friends are ordered by lastLoginTime, most recent first.
            offLineList.Sort(delegate(FriendInfo x, FriendInfo y) { return (int)(y.friendLink.lastLoginTime - x.friendLink.lastLoginTime); });

            // The stored list is overwritten with the sorted result, so later index-based calls
            // see this order. Example: A online with 2 messages, B online with none, and C offline
            // gives the order A, B, C.
            friendList.Clear();
            friendList.AddRange(onLineHasMsgList);
            friendList.AddRange(noMsgList);
            friendList.AddRange(offLineList);
        }
        
        // Returns null if SetFriendList has never run.
        return friendList;
    }

    /// <summary>
    /// 删除原来保存的好友列表里的好友
    /// </summary>
    /// <param name="playerId"></param>
    public void RemoveFriendList(int playerId)
    {
        // Removes only the first match. The break is needed because max is cached: after RemoveAt
        // the list is shorter, and the loop would otherwise index past its end.
        for (int i = 0, max = friendList.Count; i < max; ++i)
        {
            if (friendList[i].friendLink.playerid == playerId)
            {
                friendList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// 根据传过来的ID删除之前保存的好友邀请信息
    /// </summary>
    /// <param name="playerId"></param>
    public void RemoveInviteList(int playerId)
    {
        // Same first-match removal as RemoveFriendList. Without the break, the cached max would
        // overrun the list after RemoveAt.
        for (int i = 0, max = friendInviteList.Count; i < max; i++)
        {
            if (friendInviteList[i].playerid == playerId)
            {
                friendInviteList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// 根据传过来的ID获取好友的基本信息
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public FriendLink GetFriend(int playerId)
    {
        for (int i = 0, max = friendList.Count; i < max; ++i)
        {
            if (friendList[i].friendLink.playerid == playerId)
            {
                return friendList[i].friendLink;
            }
        }
        // Null when no friend has that id.
        return null;
    }

    /// <summary>
    /// 根据传过来的ID重置好友的状态
    /// </summary>
    /// <param name="friendId"></param>
    public void ResetFriendInfo(int friendId, int status, int type)
    {
        if (null != friendList)
        {
            for (int i = 0, max = friendList.Count; i < max; ++i)
            {
                if (friendList[i].friendLink.playerid == friendId)
                {
                    // The indexer hands back a copy of the struct, but friendLink is a reference,
                    // so these writes land on the shared FriendLink object. Both values are
                    // narrowed to sbyte.
                    friendList[i].friendLink.status = (sbyte)(status);
                    friendList[i].friendLink.type = (sbyte)type;
                    if (ON_LINE == type)
                    {
                        // Going online refreshes lastLoginTime, which is the key GetFriendList
                        // uses to order offline friends.
                        friendList[i].friendLink.lastLoginTime = SystemTools.GetSystemTimestamp();
                    }
                    break;
                }
            }
        }

    }


    /// <summary>
    /// 聊天发送之后将保存改好友消息数量给+1
    /// </summary>
    /// <param name="targetId"></param>
    public void SetNewMsg(int targetId)
    {
        if (null != friendList)
        {
            for (int i = 0, max = friendList.Count; i < max; ++i)
            {
                if (friendList[i].friendLink.playerid == targetId)
                {
                    // msgCount lives in the struct itself, so the entry is rebuilt and assigned
                    // back. Assigning msgCount directly through the list indexer would not
                    // compile.
                    FriendInfo friendInfo = new FriendInfo();
                    friendInfo.msgCount = friendList[i].msgCount + 1;
                    friendInfo.friendLink = friendList[i].friendLink;
                    friendList[i] = friendInfo;
                    break;
                }
            }
        }

    }

    /// <summary>
    /// 在跟好友聊天界面点击清楚button
    /// 清空跟该ID玩家聊天消息的数量
    /// </summary>
    /// <param name="targetId"></param>
    public void ClearMsg(int targetId)
    {
        if (null != friendList)
        {
            for (int i = 0, max = friendList.Count; i < max; ++i)
            {
                if (friendList[i].friendLink.playerid == targetId)
                {
                    // Same rebuild-and-store step as SetNewMsg, here resetting the counter to
                    // zero.
                    FriendInfo friendInfo = new FriendInfo();
                    friendInfo.msgCount = 0;
                    friendInfo.friendLink = friendList[i].friendLink;
                    friendList[i] = friendInfo;
                    break;
                }
            }
        }
    }


    /// <summary>
    /// 发送跟服务器消息之后存储自己聊过的信息
    /// </summary>
    /// <param name="fromId"></param>
    /// <param name="targetId"></param>
    /// <param name="chatContent"></param>
    public void AddFriendChat(int fromId, int targetId, string chatContent)
    {
        if (null == chatInfoList)
        {
            chatInfoList = new List<ChatInfo>();
        }
        ChatInfo chatInfo = new ChatInfo();
        chatInfo.fromId = fromId;
        chatInfo.targetId = targetId;
        chatInfo.chatInfo = chatContent;
        // Lines are appended in call order, with no limit and no duplicate check.
        chatInfoList.Add(chatInfo);
    }

    /// <summary>
    /// 拿到历史聊天记录
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public List<ChatInfo> GetChatInfoById(int playerId)
    {
        if (null == chatInfoList)
        {
            chatInfoList = new List<ChatInfo>();
        }
        List<ChatInfo> infoList = new List<ChatInfo>();
        // Keeps the lines where the player is either sender or target, in the order they were
        // added. An unknown id gives an empty list, not null.
        for (int i = 0, max = chatInfoList.Count; i < max; ++i)
        {
            if (chatInfoList[i].fromId != playerId && chatInfoList[i].targetId != playerId)
            {
                continue;
            }
            else
            {
                infoList.Add(chatInfoList[i]);
            }
        }
        return infoList;
    }

}

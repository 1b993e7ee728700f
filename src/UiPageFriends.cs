/*
 * Friends page with the friend list, invite dialog and invite code entry. Start wires the invite
 * code button and its sound. It fills the list when friend data already exists, and the invite
 * button opens code input.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 好友页面: 好友列表、对战邀请框和邀请码
/// </summary>
public class UiPageFriends : UiPageBase
{
    public UiInviteDialog InviteDialog;
    public UiFriendList friendList;
    public UIInviteInfo inviteInfo;
    public GameObject btnInviteCode;

    protected override void Start()
    {
        base.Start();
        UIEventListener.Get(btnInviteCode).onClick = _inviteCodeClick;
        Main.monoTool.AddBtnSound(btnInviteCode, "Sound/ButtonDown");
        // 好友列表回来之前为 null, 回来时再刷新
        List<DataFriends.FriendInfo> friends = Main.data.friends.GetFriendList();
        if (friends != null)
        {
            friendList.SetFriendList(friends.ToArray());
        }
    }

    private void _inviteCodeClick(GameObject obj)
    {
        Main.sound.PlayBtnAudio();
        inviteInfo.ShowInputInviteCode();
    }
}

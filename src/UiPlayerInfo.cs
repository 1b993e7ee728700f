/*
 * Shows another player's or one's own profile from a PlayerDetailInfo: PvP stats, head frame by
 * score stage, favourite skill and item, and rows of skill and equipment icons. SetInfo fills
 * everything and shows the panel. It also records playerId, which the add or remove friend button
 * handlers use afterwards. Removing a friend goes through a two-button confirmation dialog. On
 * confirm, the server, the local friend list and the friends page are updated, then the button is
 * redrawn. Clicking a filled icon opens the matching skill or equipment tip.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiPlayerInfo : BaseUiPanel
{
    /// <summary>
    /// Set by SetInfo; the friend button handlers act on this id.
    /// </summary>
    private int playerId;
	public GameObject ObjFriendManage;
	public UILabel labHighScore;
	public UISprite SprFrame;
	public UITexture playerIcon;
	public UILabel labName;
	public UILabel labId;
	public UILabel labRank;
	public UILabel labSkill;
	public UILabel labStarCount;
	public UILabel labTreasure;
	public UILabel labPassCount;
	public UILabel labOftenSkill;
	public UILabel labPVPWinCount;
	public UILabel labOftenTreasure;
	public UILabel labPVPScore;
	public IcoSkill[] icoSkillArray;
	public IcoEquip[] icoEquipArray;
	void Start ()
	{
		base.Start();
        if (ObjFriendManage != null)
        {
            UIEventListener.Get(ObjFriendManage).onClick = _friendManage;
            Main.monoTool.AddBtnSound(ObjFriendManage, "Sound/ButtonDown");
        }
	}

	// 查看他人战绩时的按钮管理
	private void _friendManage(GameObject obj)
	{
        if (Input.touchCount < 2)
        {
            Main.sound.PlayBtnAudio();
            ConfigLanguage language = Main.config.language;
            // When the player is already a friend, a confirmation dialog is shown first. Otherwise
            // a friend request is sent at once and a tip confirms it.
            FriendLink friend = Main.data.friends.GetFriend(playerId);
            if (friend != null)
            {
                Main.tips.ShowDialogTwoBtn(language.GetInfoByIndex(39099), _deleteFriendConfirm);
            }
            else
            {
                Main.cmd.friendChat.ManageFriend(CmdFriendChat.FRIEND_REQUEST, playerId, string.Empty);
                Main.tips.AlertTip(language.GetInfoByIndex(39024));
            }
        }
	}

    // 删除好友前的确认到这里来了
    private void _deleteFriendConfirm(GameObject obj)
    {
        // Only the confirm button acts. Any other button from the dialog leaves the friendship
        // unchanged.
        switch (obj.name)
        {
            case "btnConfirm":
                DataFriends data = Main.data.friends;
                // The remove command is sent and the local list is updated right away. The friends
                // page is then redrawn from that list, and the button switches back to its
                // add-friend state.
                Main.cmd.friendChat.ManageFriend(CmdFriendChat.FRIEND_REMOVE, playerId, string.Empty);
                data.RemoveFriendList(playerId);
                List<DataFriends.FriendInfo> lstFriend = data.GetFriendList();
                Main.scene.ui.pageFriends.friendList.SetFriendList(lstFriend.ToArray());

                Main.tips.AlertTip(Main.config.language.GetInfoByIndex(39023));
                _setBtnManageFriend();
                break;
        }
    }

	public override void ClickEvent (GameObject obj)
	{
        if (Input.touchCount < 2)
        {
            playBtnSound();
            switch (obj.name)
            {
                case "BtnClose":
                    // Closing only deactivates the panel, so the next SetInfo reuses it.
                    gameObject.SetActive(false);

                    break;
            }
        }
	}

	/// <summary>
	/// The button is hidden when isShowControlFriend is false. Otherwise its sprite, label text and
	/// label outline colour follow whether playerId is currently a friend.
	/// </summary>
	private void _setBtnManageFriend()
	{
        ConfigLanguage l = Main.config.language;
        UILabel lblFriend;
		if (ObjFriendManage != null)
		{
			if (!Main.data.friends.isShowControlFriend)
			{
				ObjFriendManage.SetActive(false);
			}
			else
			{
				ObjFriendManage.SetActive(true);
				var friend = Main.data.friends.GetFriend(playerId);
				ObjFriendManage.GetComponent<UISprite>().spriteName = friend == null ? "xiaobut" : "quxiaobut";
                lblFriend = ObjFriendManage.transform.GetChild(0).GetComponent<UILabel>();
                lblFriend.text = friend == null ? l.GetInfoByIndex(39026) : l.GetInfoByIndex(39025);
                lblFriend.effectColor =  friend == null ? new Color(0.286f, 0.184f, 0.0118f) : new Color(0.557f, 0.066f, 0.066f);
			}
		}
	}

	public void SetInfo(PlayerDetailInfo playerInfo)
	{
        playerId = playerInfo.playerid;
		// 只有他人信息的时候才控制好友按钮
		if (playerId == Main.data.character.ID)
		{
			Main.data.friends.isShowControlFriend = false;
		}

		_setBtnManageFriend();
		labHighScore.text = playerInfo.pvpAllPointTop.ToString();
		playerIcon.mainTexture = Main.netResource.GetImageFromAB(playerInfo.playerIconId);
		labName.text = playerInfo.name.ToString();
        labId.text = playerInfo.playerid.ToString();
        labRank.text = playerInfo.pvpPoint.ToString();
		// The head frame sprite comes from the stage that pvpPoint falls into and is then sized to
		// a width of 90.
		ConfigFightModel.PvpScoreInfo stageInfo = Main.config.fightModel.GetStageScoreInfo(playerInfo.pvpPoint);
		SprFrame.spriteName = stageInfo.headFrame;
		MonoTool.SetSprByWidth(90, SprFrame);
		labSkill.text = playerInfo.skillCount.ToString();
		labStarCount.text = playerInfo.totalStars.ToString();
		labTreasure.text = playerInfo.itemCount.ToString();
		labPassCount.text = Main.config.chapter.GetBattleIndex(playerInfo.currentStage).ToString();

		DefSkill.SkillData skillInfo = Main.config.skill.GetSkillData(playerInfo.usualSkill);
		string showInfo;
		// A skillID of 0 means no favourite skill was found, so the fallback text 30034 is shown.
		// The favourite item below is handled the same way.
		if (skillInfo.skillID == 0)
		{
			showInfo = Main.config.language.GetInfoByIndex(30034);
		}
		else
		{
			showInfo = SystemTools.GetStr(skillInfo.name);
		}
		labOftenSkill.text = showInfo;
		labPVPWinCount.text = playerInfo.totalWin.ToString();
		DefEquip.EquipData equipInfo = Main.config.equip.GetEquipData(playerInfo.usualItem, 1);
		if (equipInfo.ID == 0)
		{
			showInfo = Main.config.language.GetInfoByIndex(30034);
		}
		else
		{
			showInfo = SystemTools.GetStr(equipInfo.name);
		}
		labOftenTreasure.text = showInfo;
		labPVPScore.text = playerInfo.pvpPointTop.ToString();
		// The skills string holds comma-separated ids, a bar, then comma-separated levels in the
		// same order. For "101,0,205|2,1,3", icon 0 gets skill 101 at level 2, icon 1 gets id 0
		// without a click handler, and icon 2 gets 205 at level 3. Empty or non-integer ids leave
		// their icon untouched. Each index is also used for the level list and the icon array.
		string[] arrSkillInfo = playerInfo.skills.Split('|');
		string[] arrSkillId = arrSkillInfo[0].Split(',');
		string[] arrSkillLevel = arrSkillInfo[1].Split(',');
		int skillId, skillLevel = 1;
		for (int i = 0; i < arrSkillId.Length; i++)
		{
			if (arrSkillId[i] != string.Empty &&
			    SystemTools.IsInteger(arrSkillId[i]))
			{
				skillId = int.Parse(arrSkillId[i]);
				skillLevel = int.Parse(arrSkillLevel[i]);
				skillInfo = Main.config.skill.GetSkillData(skillId, skillLevel);
				icoSkillArray[i].SetInfo(skillInfo);
				if (skillId != 0)
				{
					icoSkillArray[i].clickFun = _itemCellClick;
					Main.monoTool.AddBtnSound(icoSkillArray[i].gameObject, "Sound/ButtonDown");
				}
			}
		}

		// Items use the same ids|levels format and fill icoEquipArray by position, reusing the
		// skillId and skillLevel variables.
		string[] arrEquipInfo = playerInfo.items.Split('|');
		string[] arrEquipId = arrEquipInfo[0].Split(',');
		string[] arrEquipLevel = arrEquipInfo[1].Split(',');
		for (int i = 0; i < arrEquipId.Length; i++)
		{
			if (arrEquipId[i] != string.Empty &&
			    SystemTools.IsInteger(arrEquipId[i]))
			{
				skillId = int.Parse(arrEquipId[i]);
				skillLevel = int.Parse(arrEquipLevel[i]);
				equipInfo = Main.config.equip.GetEquipData(skillId, skillLevel);
				icoEquipArray[i].SetInfo(equipInfo);
				if (skillId != 0)
				{
					icoEquipArray[i].clickFun = _itemCellClick;
					Main.monoTool.AddBtnSound(icoEquipArray[i].gameObject, "Sound/ButtonDown");
				}
			}
		}

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Two overloads share this name; the icon type's clickFun delegate picks the matching one.
	/// </summary>
	private void _itemCellClick(IcoSkill icoSkill)
	{
		Main.sound.PlayBtnAudio();
		Main.scene.ui.SkillInfoTip.SetInfo(icoSkill.GetData(), true, false, false);
	}

	private void _itemCellClick(IcoEquip icoEquip)
	{
		Main.sound.PlayBtnAudio();
		Main.scene.ui.EquipInfoTip.SetInfo(icoEquip.GetData(), true, false, false);
	}

	public void ShowName(string name)
	{
		labName.text = name;
	}
}

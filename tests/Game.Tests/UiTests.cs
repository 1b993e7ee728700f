using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The UI scene's screens, driven as the player drives them: send, click, show.
/// </summary>
public class UiTests
{
    /// <summary>Starts, signs in through the SDK callback and waits for the UI scene with its stamina.</summary>
    static GameRun Enter()
    {
        GameRun run = GameRun.Start();
        Assert.True(run.RunUntil(() => Main.scene.login != null && Main.guide.isConnect));
        Assert.Null(run.Send("Main", "sdkLoginCallback", "alice"));
        WaitUi(run);
        return run;
    }

    /// <summary>After a restart the saved quick-login flag signs in a new guest by itself.</summary>
    static void WaitUi(GameRun run)
    {
        Assert.True(run.RunUntil(() => run.Show().Contains("LabPowerInfo: [b]20/30[-]"), 30));
    }

    static void NoErrors(GameRun run)
    {
        Assert.DoesNotContain("Exception:", run.Log);
    }

    static string Lang(int id)
    {
        return Main.config.language.GetInfoByIndex(id);
    }

    [Fact]
    public void Job13_ScenesPlayTheirTrackAndSoundSwitchesSurviveRestart()
    {
        using (GameRun run = Enter())
        {
            AudioSource[] sources = Main.monoTool.GetComponents<AudioSource>();
            Assert.Equal("ui", sources[1].clip.name);
            Assert.Null(run.Send("uiSetting", "ClickEvent", "Music"));
            Assert.Null(run.Send("uiSetting", "ClickEvent", "SoundEffect"));
            Assert.False(sources[1].enabled || sources[0].enabled);
            Assert.Null(run.Send("pagePve", "EnterPveStage"));
            Assert.True(run.RunUntil(() => Main.scene.fightPVE != null));
            Assert.Equal("pve", sources[1].clip.name);
            run.Restart();
            Assert.False(Main.sound.GetIsOpen(true) || Main.sound.GetIsOpen(false));
            Assert.Equal("ui", Main.monoTool.GetComponents<AudioSource>()[1].clip.name);
            NoErrors(run);
        }
    }

    [Fact]
    public void Job14_StagePageListDetailStaminaAndEnter()
    {
        using (GameRun run = Enter())
        {
            Assert.Contains("pagePve/labStageName: 1.黄巾之乱", run.Show());
            Assert.Matches(@"powerHandler/labRemainTime: \[b\]0[0-4]:[0-5]\d\[-\]", run.Show());
            Assert.Null(run.Send("pagePve", "_objClick", "btnShowStage"));
            Assert.Contains("itemStage(Clone)/labName: 2.虎牢关", run.Show());
            Assert.True(run.Click("itemStage"));
            Assert.False(Main.scene.ui.pagePve.StageList.gameObject.activeSelf);
            Assert.Null(run.Send("pagePve", "_objClick", "btnDesc"));
            string show = run.Show();
            Assert.Contains("StageInfo/stageDesc: [b]黄巾军作乱[-]", show);
            Assert.Contains("StageInfo/ObjSkill/texIcon: skill_104", show);
            Assert.True(run.Click("ObjSkill"));
            Assert.Contains("SkillInfoTip/labDes: ", run.Show());
            Assert.Null(run.Send("StageInfo", "ClickEvent", "BtnCheck"));
            Assert.Equal(0, PlayerPrefs.GetInt("SHOW_STAGE_PANEL", 1));
            // Stamina with too little gold: the charge prompt tells how much is missing.
            int gold = Main.data.bag.GetGoldCount();
            Main.data.bag.AddCount(DataBag.GOLD_ID, 20 - gold);
            Assert.Null(run.Send("powerHandler", "BuyPower", "btnBuyPower"));
            Assert.Contains("UiGoldDialog/dia/btnConfirm: xiaobuthui", run.Show());
            Assert.True(run.Click("btnConfirm"));
            Assert.Equal("30", Main.scene.ui.GoCharge.labLackCount.text);
            Main.data.bag.AddCount(DataBag.GOLD_ID, gold - 20);
            Assert.Null(run.Send("powerHandler", "BuyPower", "btnBuyPower"));
            Assert.True(run.Click("btnConfirm"));
            Assert.True(run.RunUntil(() => run.Show().Contains("LabPowerInfo: [b]30/30[-]")));
            Assert.Null(run.Send("pagePve", "_objClick", "btn_pve"));
            Assert.True(run.RunUntil(() => Main.scene.fightPVE != null));
            NoErrors(run);
        }
    }

    [Fact]
    public void TaskHintSkipsMetGuidesThenStageGearAndSkillReminder()
    {
        using (GameRun run = Enter())
        {
            Main.data.chapter.SetData(new[] { new ProtocolClient.StageInfo { id = 1001, star = 2, isFinish = true }, new ProtocolClient.StageInfo { id = 1002 } },
                1002, 1002, new VALBEZA.RewardStar[0]);
            Main.scene.ui.pagePve.SetCurrentStageID(1002);
            run.Run(0.6f);
            // Guide 1 (finish stage 1001) is met, so guide 2 (3 stars) shows; its link enters the stage.
            Assert.Equal(1, PlayerPrefs.GetInt("TASK_ID"));
            Assert.Contains("taskInfo/sprIcon: task_2", run.Show());
            Assert.True(run.Click("labLink"));
            Assert.Contains("StageInfo/LabStageName: 虎牢关", run.Show());
            Assert.True(run.Click("ObjEquip"));
            string show = run.Show();
            Assert.Contains("EquipInfoTip/labName: 铁盾", show);
            Assert.Matches("dropTip/desLabel: (黄巾之乱|虎牢关)", show);
            Assert.Contains("dropTip/chapterLabel: 第1章", show);
            // Stage 1002 unlocks carrying skills: entering shows the reminder once, and going on enters.
            Assert.Null(run.Send("pagePve", "EnterStage"));
            Assert.False(Main.scene.ui.SkillCarryTip.IsShowTip());
            run.Run(0.5f);
            Assert.Null(Main.scene.fightPVE);
            NoErrors(run);
            Assert.True(run.Click("btnContinue"));
            Assert.True(run.RunUntil(() => Main.scene.fightPVE != null));
        }
    }

    [Fact]
    public void StarsFlyToTheBarUnlockPvpAndMatch()
    {
        using (GameRun run = Enter())
        {
            UiPagePve page = Main.scene.ui.pagePve;
            Main.data.chapter.SetData(new[] { new ProtocolClient.StageInfo { id = 1001, star = 3, isFinish = true }, new ProtocolClient.StageInfo { id = 1002, star = 2, isFinish = true },
                new ProtocolClient.StageInfo { id = 1003 } }, 1003, 0, new[] { new VALBEZA.RewardStar { starCount = 6 } });
            Assert.True(Main.scene.ui.pagePvp.objLock.activeSelf);
            Assert.Null(Main.scene.ui.pagePvp.GetEnterPvp());
            page.battleId = 1003;
            Main.data.chapter.isFromPve = true;
            Main.data.chapter.SetLastStageStarCount(2);
            page.WaitTimeStartFly();
            Assert.True(run.RunUntil(() => page.GetComponentsInChildren<EffectFly>().Length == 1, 2f));
            Assert.True(run.RunUntil(() => !Main.data.chapter.isFromPve, 3f));
            Assert.Empty(page.GetComponentsInChildren<EffectFly>());
            Assert.False(Main.scene.ui.pagePvp.objLock.activeSelf);
            Assert.Equal("5/6", Main.scene.ui.topBar.LabStarInfo.text);
            Assert.Contains("pagePve/labStageName: 3.官渡", run.Show());
            NoErrors(run);
            Assert.True(run.Click("btnPvp"));
            Assert.True(run.RunUntil(() => Main.scene.fight != null));
            Assert.Equal("pvp", Main.monoTool.GetComponents<AudioSource>()[1].clip.name);
        }
    }

    [Fact]
    public void Job19_PersonalInfoMailAvatarRenameAndAnotherPlayer()
    {
        using (GameRun run = Enter())
        {
            Assert.Null(run.Send("topBar", "ClickEvent", "BtnPlayer"));
            Assert.True(run.RunUntil(() => Main.scene.ui.playerInfo.labName.text == Main.data.character.name));
            Assert.True(run.Click("uiMail/2"));
            Assert.True(run.RunUntil(() => run.Show().Contains("uiMail/labContent: 送上100金币")));
            Assert.True(run.Click("btnGetAll"));
            Assert.True(run.RunUntil(() => Main.data.bag.GetGoldCount() == 1100));
            Assert.Null(run.Send("PersonalInfo", "_iconClick", "iconClick"));
            Assert.Null(run.Send("alterHead", "_headClick", "head_2"));
            Assert.Null(run.Send("alterHead", "_alterHead", "btnAlterHead"));
            Assert.True(run.RunUntil(() => Main.data.character.headicon == "head_2"));
            // Renaming needs a PvP game (the button stays hidden without one) and enough gold; short of gold
            // the charge prompt tells how much is missing.
            Main.data.character.pvpTotal = 1;
            Main.data.bag.AddCount(DataBag.GOLD_ID, 30 - Main.data.bag.GetGoldCount());
            Main.scene.ui.PersonalInfo.gameObject.SetActive(false);
            Main.scene.ui.PersonalInfo.gameObject.SetActive(true);
            Assert.Null(run.Send("PersonalInfo", "_alterName", "SprAlterName"));
            Assert.Equal("20", Main.scene.ui.GoCharge.labLackCount.text);
            Main.data.bag.AddCount(DataBag.GOLD_ID, 970);
            Main.scene.ui.PersonalInfo.gameObject.SetActive(false);
            Main.scene.ui.PersonalInfo.gameObject.SetActive(true);
            Assert.Null(run.Send("PersonalInfo", "_alterName", "SprAlterName"));
            run.Run(0.1f);
            Assert.Null(run.Send("UIAlterNamePanel/inputName", "set_value", "关羽"));
            Assert.True(run.Click("UIAlterNamePanel/btnAlterName"));
            Assert.True(run.RunUntil(() => Main.scene.ui.playerInfo.labName.text == "关羽"));
            // Another player's record: add as friend.
            int other = Main.data.character.ID;
            run.Restart();
            WaitUi(run);
            Assert.Null(run.Send("friendList", "_itemClick", other.ToString()));
            Assert.True(run.RunUntil(() => Main.scene.ui.playerInfo.labId.text == other.ToString()));
            Assert.Contains("ObjFriendManage", run.Show());
            Assert.Null(run.Send("playerInfo", "_friendManage", "ObjFriendManage"));
            Assert.Contains(Lang(39024), run.Show());
            NoErrors(run);
        }
    }

    [Fact]
    public void Job20_SettingsRedeemCodeBindingNoticeAndLanguage()
    {
        using (GameRun run = Enter())
        {
            Assert.Null(run.Send("uiSetting", "ClickEvent", "Expiry"));
            Assert.Null(run.Send("uiSetting", "ClickEvent", "btnGet"));
            Assert.Contains("UiDialog/dia/labDesc: " + Lang(1026), run.Show());
            Assert.Null(run.Send("inputValue", "set_value", "GIFT2017"));
            Assert.Null(run.Send("uiSetting", "ClickEvent", "btnGet"));
            Assert.True(run.RunUntil(() => run.Show().Contains("GetItem/labCount: x500")));
            Assert.Null(run.Send("uiSetting", "ClickEvent", "btnClose"));
            Assert.Null(run.Send("uiSetting", "ClickEvent", "BindWeChat"));
            Assert.True(run.RunUntilLog("_WXLink"));
            Assert.Null(run.Send("uiSetting", "ClickEvent", "BtnNotice"));
            run.Run(0.1f);
            Assert.True(run.Click("btnCloseNotice"));
            run.Run(0.1f);
            Assert.Null(GameObject.Find("UINotice"));
            Assert.Null(run.Send("uiSetting", "ClickEvent", "FontStyle"));
            Assert.Equal(MonoTool.langType.CHINESE_TRADITIONAL, MonoTool.languageType);
            Assert.True(run.RunUntil(() => Main.scene.login != null));
            NoErrors(run);
        }
    }

    [Fact]
    public void Job22_VipDaysClaimAndBuyAnsweredUnpaid()
    {
        using (GameRun run = Enter())
        {
            Assert.Null(run.Send("topBar", "ClickEvent", "BtnVip"));
            string show = run.Show();
            Assert.Contains("vipInfo/labRemainTime: [b]1" + Lang(30116) + "[-]", show);
            Assert.Contains("vipInfo/sprBuyFont: xufei", show);
            Assert.Null(run.Send("Main", "SetShopItemPrice", "vip:￥68.00|gold_60:￥6.00"));
            Assert.Contains("uiBuyVip/labPrice: ￥68", run.Show());
            Assert.Null(run.Send("vipInfo", "ClickEvent", "BtnGet"));
            Assert.Contains("vipInfo/SprVipGetGold: xiaobuthui", run.Show());
            Assert.Contains("GetItem/labCount: x100", run.Show());
            Assert.True(run.RunUntil(() => Main.data.bag.GetGoldCount() == 1100));
            Assert.Null(run.Send("vipInfo", "ClickEvent", "BtnBuy"));
            Assert.True(run.RunUntilLog("GooglePay"));
            Assert.Null(run.Send("Main", "sdkChargeCallback", "order-1"));
            Assert.True(run.RunUntilLog("/google/callback.php"));
            Assert.Equal(1100, Main.data.bag.GetGoldCount());
            NoErrors(run);
        }
    }

    [Fact]
    public void VipBuyButtonFollowsDaysLeft()
    {
        using (GameRun run = Enter())
        {
            UiVipInfo vip = Main.scene.ui.pageShop.uiCharge.uiBuyVip.vipInfo;
            Main.data.character.vipReamainday = 0;
            vip.gameObject.SetActive(false);
            vip.gameObject.SetActive(true);
            Assert.Equal("goumai", vip.sprBuyFont.spriteName);
            Assert.Equal("[b]" + Lang(30117) + "[-]", vip.labRemainTime.text);
            Assert.Equal("xiaobuthui", vip.SprVipGetGold.spriteName);
            Main.data.character.vipReamainday = 10 * 86400;
            vip.gameObject.SetActive(false);
            vip.gameObject.SetActive(true);
            Assert.Equal("dabuthui", vip.sprBuyBg.spriteName);
            Assert.False(vip.sprBuyBg.GetComponent<BoxCollider>().enabled);
            NoErrors(run);
        }
    }

    [Fact]
    public void Job23_InviteCodeLengthServerErrorsAndConfirm()
    {
        using (GameRun run = Enter())
        {
            string inviter = "IV" + Main.data.character.ID.ToString("D5");
            run.Restart();
            WaitUi(run);
            Assert.Null(run.Send("pageFriends", "_inviteCodeClick", "btnInviteCode"));
            Assert.Contains("inviteInfo/LabTittle: " + Lang(30140), run.Show());
            Assert.Null(run.Send("InputCode", "set_value", "IV123"));
            Assert.Null(run.Send("inviteInfo", "_objClick", "BtnControl"));
            Assert.Contains("LabError: [b]" + Lang(30141) + "[-]", run.Show());
            Assert.Null(run.Send("InputCode", "set_value", "IV99999"));
            Assert.Null(run.Send("inviteInfo", "_objClick", "BtnControl"));
            Assert.True(run.RunUntil(() => run.Show().Contains("LabError: [b]" + Lang(30142) + "[-]")));
            Assert.Null(run.Send("InputCode", "set_value", inviter));
            Assert.Null(run.Send("inviteInfo", "_objClick", "BtnControl"));
            Assert.True(run.RunUntil(() => run.Show().Contains("labPlayerName: [b]玩家")));
            Assert.Null(run.Send("inviteInfo", "_objClick", "BtnInvite"));
            Assert.True(run.RunUntilLog("_WXShare"));
            Assert.Null(run.Send("inviteInfo", "_objClick", "BtnControl"));
            Assert.True(run.RunUntil(() => !Main.scene.ui.pageFriends.inviteInfo.gameObject.activeSelf));
            NoErrors(run);
        }
    }

    [Fact]
    public void Job24_SpecialDrawFreeThenGoldThenShort()
    {
        using (GameRun run = Enter())
        {
            Assert.True(Main.scene.ui.pageShop.specialLottery.objFree.activeSelf);
            Assert.True(run.Click("btnSpecialLottery"));
            Assert.True(run.RunUntil(() => run.Show().Contains("specialLotteryItems/labItemName: 普通宝箱")));
            Assert.False(Main.data.bag.IsFreeSpecialLottery());
            Assert.False(Main.scene.ui.pageShop.specialLottery.objFree.activeSelf);
            run.Run(1.2f);
            Assert.True(run.Click("backListener"));
            Assert.Contains("BoxItem/labSegment: x1", run.Show());
            Assert.True(run.Click("card"));
            Assert.Contains("EquipInfoTip/labLevel: Lv.1", run.Show());
            Assert.True(run.Click("lotteryAgain"));
            Assert.True(run.RunUntil(() => Main.data.bag.GetGoldCount() == 900));
            Main.data.bag.AddCount(DataBag.GOLD_ID, -850);
            Assert.True(run.Click("btnSpecialLottery"));
            Assert.Equal("50", Main.scene.ui.GoCharge.labLackCount.text);
        }
    }

    [Fact]
    public void Job21_TopBarStarsAndStarRewardPopup()
    {
        using (GameRun run = Enter())
        {
            Assert.Contains("topBar/LabStarInfo: 0/6", run.Show());
            Assert.True(run.Click("btnCloseStar"));
            run.Run(0.1f);
            Assert.True(Main.scene.ui.topBar.starReward == null);
            Assert.Null(run.Send("topBar", "ClickEvent", "BtnStar"));
            Assert.Contains("pagePve/StarReward/labStar", run.Show());
            Assert.Null(run.Send("topBar", "ClickEvent", "BtnPlayer"));
            Assert.True(Main.scene.ui.PersonalInfo.gameObject.activeSelf);
            Assert.Null(run.Send("topBar", "ClickEvent", "BtnCharge"));
            Assert.True(Main.scene.ui.pageShop.uiCharge.gameObject.activeSelf);
            NoErrors(run);
        }
    }

    [Fact]
    public void TopBarStarRewardPopsOnceAfterPveElseBeats()
    {
        using (GameRun run = Enter())
        {
            UiTopBar bar = Main.scene.ui.topBar;
            UnityEngine.Object.Destroy(bar.starReward.gameObject);
            run.Run(0.1f);
            Main.data.chapter.SetData(new[] { new ProtocolClient.StageInfo { id = 1001, star = 3, isFinish = true }, new ProtocolClient.StageInfo { id = 1002, star = 3 } },
                1002, 0, new[] { new VALBEZA.RewardStar { starCount = 6 } });
            bar.SetStarInfo(true);
            Assert.True(bar.ObjStarBeat.activeSelf);
            Assert.False(bar.SprStar.enabled);
            Assert.True(bar.starReward == null);
            Main.data.chapter.isFromPve = true;
            bar.SetStarInfo(false);
            Assert.False(bar.ObjStarBeat.activeSelf);
            DW.UiStarReward popup = bar.starReward;
            Assert.NotNull(popup);
            bar.SetStarInfo(false);
            Assert.Same(popup, bar.starReward);
            Main.data.chapter.SetLastStageStarCount(3);
            Main.data.chapter.isFromPve = false;
            bar.SetStarInfo(true);
            Assert.Equal("3/6", bar.LabStarInfo.text);
            Assert.False(bar.ObjStarBeat.activeSelf);
            NoErrors(run);
        }
    }

    [Fact]
    public void Job25_DialogsAlertsMaskAndWidgets()
    {
        using (GameRun run = Enter())
        {
            string clicked = null;
            Main.tips.ShowDialogTwoBtn("两个按钮", go => clicked = go.name);
            Assert.Contains("UiDialog/dia/labDesc: 两个按钮", run.Show());
            Assert.True(run.Click("btnCancel"));
            Assert.Equal("btnCancel", clicked);
            Main.tips.AlertTip("一个按钮");
            Assert.False(run.Click("btnCancel"));
            Assert.True(run.Click("btnConfirm"));
            Assert.DoesNotContain("一个按钮", run.Show());
            // Network error: the server goes away, the alert offers to reconnect, and play goes on.
            run.game.Stop();
            Assert.True(run.RunUntil(() => run.Show().Contains("TipsNetError/DescLabel: " + ChineseConfig.Tips[0][0])));
            run.game.Start();
            Assert.True(run.Click("ConfirmBtn"));
            Assert.True(run.RunUntil(() => Main.monoTool.IsInvoking("HBEexcuteTest")));
            Main.tips.AlertNotify("通知", 0.3f);
            Assert.Contains("NotifyPanel/DescLabel: 通知", run.Show());
            run.Run(0.5f);
            Assert.DoesNotContain("NotifyPanel", run.Show());
            // The warning shares the kept network alert's slot, so none shows while that alert is kept.
            Main.tips.AlertWarning(Vector3.zero);
            Assert.DoesNotContain("DontMovePanel", run.Show());
            // A panel with a shadow makes one mask while open and removes it when closed.
            UiPlayerInfo panel = Main.scene.ui.playerInfo;
            panel.isEnableShadow = true;
            panel.gameObject.SetActive(false);
            panel.gameObject.SetActive(true);
            panel.gameObject.SetActive(false);
            panel.gameObject.SetActive(true);
            run.Run(0.1f);
            Assert.Single(panel.transform.parent.GetComponentsInChildren<UiMask>());
            // A button that shows a touch tip one depth above its panel (the tip reads the touching camera).
            UiTouchShowTip tip = EngineHost.CreateRoot("touchTip").AddComponent<UiTouchShowTip>();
            UIPanel parent = panel.GetComponent<UIPanel>();
            parent.depth = 5;
            UiButton button = EngineHost.CreateRoot("uiButton").AddComponent<UiButton>();
            button.clickFun = () => tip.SetInfo(parent, "提示");
            run.Run(0.1f);
            Assert.True(run.Click("uiButton"));
            Assert.Equal(6, tip.GetComponent<UIPanel>().depth);
            Assert.Contains("touchTip/LabInfo: 提示", run.Show());
            SkillUiListItem item = EngineHost.CreateRoot("skillItem").AddComponent<SkillUiListItem>();
            item.SetInfo(Main.config.skill.GetSkillData(101, 1));
            Assert.Equal(101, item.GetSkillID());
            item.UnLock(1);
            Assert.False(item.black.activeSelf || item.btn_HeCheng.gameObject.activeSelf);
            NoErrors(run);
        }
    }
}

/*
 * Drives the game's UI scene end to end through a GameRun: every test signs in, waits for the
 * stamina label and then acts only by sending messages to named objects, clicking or reading the
 * text dump from run.Show(). The static helpers wrap those steps so that each one asserts as it
 * goes. Ui, Gold and Lang read the game's static Main state at call time, so after run.Restart
 * they refer to the new session rather than the old one. Each test ends with NoErrors, which scans
 * the whole run log and so fails on any exception logged earlier in that test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
        // Order matters: SignIn waits for the login scene before sending the callback, and WaitUi
        // then waits for the UI scene to show the starting stamina of 20/30.
        GameRun run = GameRun.Start();
        SignIn(run, "alice");
        WaitUi(run);
        return run;
    }

    /// <summary>Signs in through the SDK callback once the login scene has checked the version.</summary>
    static void SignIn(GameRun run, string user)
    {
        // Waits on both conditions because the sign-in callback is sent only once the login scene
        // exists and the guide reports a connection; sent earlier, it could reach no login scene.
        Assert.True(run.RunUntil(() => Main.scene.login != null && Main.guide.isConnect));
        Send(run, "Main", "sdkLoginCallback", user);
    }

    static void WaitUi(GameRun run)
    {
        // Gets a 30 second limit instead of the default 20, since it covers the whole move from
        // login to the UI scene. The stamina label doubles as the sign that the scene and the
        // player data are both in place.
        WaitShown(run, "LabPowerInfo: [b]20/30[-]", 30);
    }

    static void WaitShown(GameRun run, string text, float seconds = 20)
    {
        // Matches a substring of the dump, so a label prefix such as "LabError: [b]" followed by a
        // language entry is enough to match.
        Assert.True(run.RunUntil(() => run.Show().Contains(text), seconds));
    }

    /// <summary>Closes and opens again, so that OnEnable reads the data anew.</summary>
    static void Reopen(Component panel)
    {
        // Both calls run in the same frame, so OnDisable and then OnEnable fire at once without
        // the test advancing the run.
        panel.gameObject.SetActive(false);
        panel.gameObject.SetActive(true);
    }

    static SceneUi Ui
    {
        // A property rather than a field, so each use after a restart or a scene change returns
        // the scene's current UI object.
        get { return Main.scene.ui; }
    }

    static int Gold
    {
        get { return Main.data.bag.GetGoldCount(); }
    }

    static void AddGold(int count)
    {
        // Adds a signed delta, not a new total, so callers pass "target - Gold" to set an exact
        // balance; from 1000 gold, AddGold(20 - 1000) adds -980 and leaves 20.
        Main.data.bag.AddCount(DataBag.GOLD_ID, count);
    }

    /// <summary>What the player's send does; it must reach a receiver without error.</summary>
    static void Send(GameRun run, string objectName, string method, string arg = null)
    {
        // Passing checks that run.Send returned null; any non-null result fails the assertion at
        // the calling step.
        Assert.Null(run.Send(objectName, method, arg));
    }

    static void NoErrors(GameRun run)
    {
        // Checks the full accumulated log text, so one exception from any earlier step fails the
        // test at its end.
        Assert.DoesNotContain("Exception:", run.Log);
    }

    static string Lang(int id)
    {
        // Looks up language text by numeric index, which lets the tests match screen text in
        // whatever language is current.
        return Main.config.language.GetInfoByIndex(id);
    }

    [Fact]
    public void ScenesPlayTheirTrackAndSoundSwitchesSurviveRestart()
    {
        using (GameRun run = Enter())
        {
            // Index 1 is the scene's music track and index 0 plays the effects; the test depends
            // on the order that GetComponents returns.
            AudioSource[] sources = Main.monoTool.GetComponents<AudioSource>();
            Assert.Equal("ui", sources[1].clip.name);
            Main.sound.PlayBtnAudio();
            Assert.True(sources[0].isPlaying);              // effects play through source 0
            Send(run, "uiSetting", "ClickEvent", "Music");
            Send(run, "uiSetting", "ClickEvent", "SoundEffect");
            // Both switches are off once each setting toggles once from its starting state, and
            // the sources themselves are disabled rather than only muted.
            Assert.False(sources[1].enabled || sources[0].enabled);
            // Stopping first means the following check can fail only if PlayBtnAudio starts the
            // effect again while effects are switched off.
            sources[0].Stop();
            Main.sound.PlayBtnAudio();
            Assert.False(sources[0].isPlaying);
            Send(run, "pagePve", "EnterPveStage");
            Assert.True(run.RunUntil(() => Main.scene.fightPVE != null));
            // The fight scene changes the music clip even with music off; the switch disables the
            // source and leaves the clip selection alone.
            Assert.Equal("pve", sources[1].clip.name);
            run.Restart();
            // GetIsOpen(true) and GetIsOpen(false) cover the two switches; both stay off after a
            // restart, so the settings outlive the session.
            Assert.False(Main.sound.GetIsOpen(true) || Main.sound.GetIsOpen(false));
            Assert.Equal("ui", Main.monoTool.GetComponents<AudioSource>()[1].clip.name);
            NoErrors(run);
        }
    }

    [Fact]
    public void StagePageListDetailStaminaAndEnter()
    {
        using (GameRun run = Enter())
        {
            Assert.Contains("pagePve/labStageName: 1.黄巾之乱", run.Show());
            // The countdown to the next stamina point must read between 00:00 and 04:59, so the
            // wait per point is expected to be under five minutes.
            Assert.Matches(@"powerHandler/labRemainTime: \[b\]0[0-4]:[0-5]\d\[-\]", run.Show());
            Send(run, "pagePve", "_objClick", "btnShowStage");
            Assert.Contains("itemStage(Clone)/labName: 2.虎牢关", run.Show());
            Assert.True(run.Click("itemStage"));
            // Choosing a stage item closes the stage list.
            Assert.False(Ui.pagePve.StageList.gameObject.activeSelf);
            Send(run, "pagePve", "_objClick", "btnDesc");
            string show = run.Show();
            Assert.Contains("StageInfo/stageDesc: [b]黄巾军作乱[-]", show);
            Assert.Contains("StageInfo/ObjSkill/texIcon: skill_104", show);
            Assert.True(run.Click("ObjSkill"));
            Assert.Contains("SkillInfoTip/labDes: ", run.Show());
            Send(run, "StageInfo", "ClickEvent", "BtnCheck");
            // The check button stores 0 under SHOW_STAGE_PANEL; the default of 1 in GetInt makes
            // the assertion fail if the key was never written.
            Assert.Equal(0, PlayerPrefs.GetInt("SHOW_STAGE_PANEL", 1));
            // Stamina with too little gold: the charge prompt tells how much is missing.
            int gold = Gold;
            // Sets the balance to exactly 20 whatever it started at, so the lack count shown next
            // depends only on the stamina price.
            AddGold(20 - gold);
            Send(run, "powerHandler", "BuyPower", "btnBuyPower");
            Assert.Contains("UiGoldDialog/dia/btnConfirm: xiaobuthui", run.Show());
            Assert.True(run.Click("btnConfirm"));
            // With 20 gold held, the charge prompt must report 30 missing.
            Assert.Equal("30", Ui.GoCharge.labLackCount.text);
            // Gives back the same delta with the opposite sign, so the balance returns to its
            // starting value and the second purchase can succeed.
            AddGold(gold - 20);
            Send(run, "powerHandler", "BuyPower", "btnBuyPower");
            Assert.True(run.Click("btnConfirm"));
            // A successful purchase fills stamina from 20/30 to 30/30; WaitShown absorbs the
            // server round trip.
            WaitShown(run, "LabPowerInfo: [b]30/30[-]");
            Send(run, "pagePve", "_objClick", "btn_pve");
            Assert.True(run.RunUntil(() => Main.scene.fightPVE != null));
            NoErrors(run);
        }
    }

    [Fact]
    public void TaskHintSkipsMetGuidesThenStageGearAndSkillReminder()
    {
        using (GameRun run = Enter())
        {
            // Stage 1001 is finished with 2 stars and stage 1002 is open but unplayed. This state
            // meets guide 1 but not the three-star guide that comes after it.
            Main.data.chapter.SetData(new[] { new ProtocolClient.StageInfo { id = 1001, star = 2, isFinish = true }, new ProtocolClient.StageInfo { id = 1002 } },
                1002, 1002, new VALBEZA.RewardStar[0]);
            Ui.pagePve.SetCurrentStageID(1002);
            // Waits long enough for the task hint to be worked out and drawn.
            run.Run(0.6f);
            // Guide 1 (finish stage 1001) is met, so guide 2 (3 stars) shows; its link enters the stage.
            Assert.Equal(1, PlayerPrefs.GetInt("TASK_ID"));
            Assert.Contains("taskInfo/sprIcon: task_2", run.Show());
            Assert.True(run.Click("labLink"));
            Assert.Contains("StageInfo/LabStageName: 虎牢关", run.Show());
            Assert.True(run.Click("ObjEquip"));
            string show = run.Show();
            Assert.Contains("EquipInfoTip/labName: 铁盾", show);
            // Either stage name is accepted because the drop tip may list whichever stage holds
            // the shield.
            Assert.Matches("dropTip/desLabel: (黄巾之乱|虎牢关)", show);
            Assert.Contains("dropTip/chapterLabel: 第1章", show);
            // Stage 1002 unlocks carrying skills: entering shows the reminder once, and going on enters.
            Send(run, "pagePve", "EnterStage");
            // The reminder shows only once per stage, so it is already marked as shown when this
            // check runs.
            Assert.False(Ui.SkillCarryTip.IsShowTip());
            run.Run(0.5f);
            // Half a second later still no fight scene, which means the reminder step stopped the
            // first enter.
            Assert.Null(Main.scene.fightPVE);
            NoErrors(run);
            // The gear's look button opens the chapter scene on the stage where it drops, which enters as the stage page does.
            Assert.True(run.Click("lookBtn"));
            // Waits for two things: the UI scene must change type to SceneChapter, and its stage
            // page must show the first stage.
            Assert.True(run.RunUntil(() => Ui is SceneChapter && run.Show().Contains("pagePve/labStageName: 1.黄巾之乱")));
            Send(run, "pagePve", "_objClick", "btn_pve");
            Assert.True(run.RunUntil(() => Main.scene.fightPVE != null));
            // The battle data is checked to be the first stage, where the gear drops, and not
            // stage 1002, which was selected before.
            Assert.Equal(1001, Main.data.readyFight.GetBattleData().ID);
            NoErrors(run);
        }
    }

    [Fact]
    public void PersonalInfoTabsMailAvatarRenameAndAnotherPlayer()
    {
        using (GameRun run = Enter())
        {
            Send(run, "topBar", "ClickEvent", "BtnPlayer");
            // The player name label fills in asynchronously, so the test waits until it matches
            // the character data.
            Assert.True(run.RunUntil(() => Ui.playerInfo.labName.text == Main.data.character.name));
            // Each tab shows its own page alone and is drawn selected; the mail tab is left open.
            UiPersonalInfo info = Ui.PersonalInfo;
            string[] tabs = { "tabInfo", "tabMail", "tabSetting" };
            // Visits the setting tab, then info, then mail, so the last loop pass leaves the mail
            // page open for the clicks below.
            foreach (int tab in new[] { 2, 0, 1 })
            {
                Send(run, "PersonalInfo", "_toggleClick", tabs[tab]);
                // Collects the indexes of every active page; equal to the single current tab, it
                // proves the other two pages are hidden.
                Assert.Equal(new[] { tab }, Enumerable.Range(0, 3).Where(i => info.toggleContents[i].activeSelf));
                Assert.Contains(tabs[tab] + ": biaoqian liang3\n", run.Show());
                Assert.Equal("biaoqianan", info.togListeners[tab].GetComponent<UISprite>().spriteName);
            }
            Assert.True(run.Click("uiMail/2"));
            WaitShown(run, "uiMail/labContent: 送上100金币");
            Assert.True(run.Click("btnGetAll"));
            // The mail's 100 gold added to the starting 1000 gives 1100, and that only happens
            // after the server replies.
            Assert.True(run.RunUntil(() => Gold == 1100));
            // Nothing left to collect, then no mail left to delete: the empty id lists go and come back, and the
            // avatar's answer below shows the connection kept.
            Assert.True(run.RunUntil(() => Main.data.mail.IsGetAllAttachment()));
            // Click on collect-all and delete-all again when nothing is left, so each sends an
            // empty list; the avatar change after them can succeed only if the connection is still
            // up.
            Assert.True(run.Click("btnGetAll"));
            Assert.True(run.Click("btnDeleteAll"));
            Assert.True(run.RunUntil(() => Main.data.mail.GetMailLength() == 0));
            Assert.True(run.Click("btnDeleteAll"));
            Send(run, "PersonalInfo", "_iconClick", "iconClick");
            Send(run, "alterHead", "_headClick", "2");
            Send(run, "alterHead", "_alterHead", "btnAlterHead");
            Assert.True(run.RunUntil(() => Main.data.character.headicon == "2"));
            // Renaming needs a PvP game, which the server counts for the next login (the button stays hidden without one),
            // and enough gold; short of gold the charge prompt tells how much is missing.
            Reopen(Ui.PersonalInfo);
            // No PvP game has been played in this session yet, so the rename button is hidden.
            Assert.False(Ui.PersonalInfo.SprAlterName.gameObject.activeSelf);
            Main.cmd.pvp.PvPMatch();
            Assert.True(run.RunUntil(() => Main.scene.fight != null));
            // The PvP count the server keeps only shows at the next login, which is why the test
            // restarts and signs in again here.
            run.Restart();
            SignIn(run, "alice");
            WaitUi(run);
            // Sets the balance to exactly 30; the lack count then expected is 20.
            AddGold(30 - Gold);
            Reopen(Ui.PersonalInfo);
            Assert.True(run.Click("SprAlterName"));
            Assert.Equal("20", Ui.GoCharge.labLackCount.text);
            // Adds 970 to the 30 held, giving 1000 gold, which is enough for the rename to go
            // through.
            AddGold(970);
            Reopen(Ui.PersonalInfo);
            Send(run, "PersonalInfo", "_alterName", "SprAlterName");
            // Gives the rename panel a moment to open before its input is set by object path.
            run.Run(0.1f);
            Send(run, "UIAlterNamePanel/inputName", "set_value", "关羽");
            Assert.True(run.Click("UIAlterNamePanel/btnAlterName"));
            Assert.True(run.RunUntil(() => Ui.playerInfo.labName.text == "关羽"));
            // Another player's record: add as friend.
            int other = Main.data.character.ID;
            run.Restart();
            SignIn(run, "bob");
            WaitUi(run);
            Send(run, "friendList", "_itemClick", other.ToString());
            Assert.True(run.RunUntil(() => Ui.playerInfo.labId.text == other.ToString()));
            Assert.Contains("ObjFriendManage", run.Show());
            Send(run, "playerInfo", "_friendManage", "ObjFriendManage");
            // The friend action must show the language text at index 39024.
            Assert.Contains(Lang(39024), run.Show());
            NoErrors(run);
        }
    }

    [Fact]
    public void SettingsRedeemCodeBindingNoticeAndLanguage()
    {
        using (GameRun run = Enter())
        {
            Send(run, "uiSetting", "ClickEvent", "Expiry");
            Send(run, "uiSetting", "ClickEvent", "btnGet");
            // Getting a reward with an empty code shows the dialog for language entry 1026, and
            // nothing is sent to the server.
            Assert.Contains("UiDialog/dia/labDesc: " + Lang(1026), run.Show());
            Send(run, "inputValue", "set_value", "GIFT2017");
            Send(run, "uiSetting", "ClickEvent", "btnGet");
            WaitShown(run, "GetItem/labCount: x500");
            Send(run, "uiSetting", "ClickEvent", "btnClose");
            Send(run, "uiSetting", "ClickEvent", "BindWeChat");
            // Waits for a log line instead of a screen change, because binding only calls out to
            // the platform's share SDK.
            Assert.True(run.RunUntilLog("_WXLink"));
            Send(run, "uiSetting", "ClickEvent", "BtnNotice");
            run.Run(0.1f);
            Assert.True(run.Click("btnCloseNotice"));
            run.Run(0.1f);
            // GameObject.Find returns null only when no active object has that name, so the notice
            // is destroyed or hidden and not just covered.
            Assert.Null(GameObject.Find("UINotice"));
            Send(run, "uiSetting", "ClickEvent", "FontStyle");
            // Changing the font style switches the static language type to traditional Chinese and
            // goes back to the login scene, which the next line waits for.
            Assert.Equal(MonoTool.langType.CHINESE_TRADITIONAL, MonoTool.languageType);
            Assert.True(run.RunUntil(() => Main.scene.login != null));
            NoErrors(run);
        }
    }

    [Fact]
    public void VipDaysClaimAndBuyAnsweredUnpaid()
    {
        using (GameRun run = Enter())
        {
            Send(run, "topBar", "ClickEvent", "BtnVip");
            string show = run.Show();
            Assert.Contains("vipInfo/labRemainTime: [b]1" + Lang(30116) + "[-]", show);
            Assert.Contains("vipInfo/sprBuyFont: xufei", show);
            // Sets store prices in the SDK's "id:price|id:price" form; the VIP panel then shows
            // the vip entry with its decimals cut off.
            Send(run, "Main", "SetShopItemPrice", "vip:￥68.00|gold_60:￥6.00");
            Assert.Contains("uiBuyVip/labPrice: ￥68", run.Show());
            Send(run, "vipInfo", "ClickEvent", "BtnGet");
            Assert.Contains("vipInfo/SprVipGetGold: xiaobuthui", run.Show());
            Assert.Contains("GetItem/labCount: x100", run.Show());
            // Claiming the daily VIP gold takes 1000 to 1100 once the server answers; the button
            // sprite changes at once, before that answer.
            Assert.True(run.RunUntil(() => Gold == 1100));
            Send(run, "vipInfo", "ClickEvent", "BtnBuy");
            Assert.True(run.RunUntilLog("GooglePay"));
            Send(run, "Main", "sdkChargeCallback", "order-1");
            // The charge callback posts the order to the server's callback address, but with the
            // payment unconfirmed the gold must stay at 1100.
            Assert.True(run.RunUntilLog("/google/callback.php"));
            Assert.Equal(1100, Gold);
            // No order from the charge server: the wait panel closes and the failure is shown.
            run.http.Stop();
            Send(run, "vipInfo", "ClickEvent", "BtnBuy");
            // The failure shows the first entry of the Chinese tips table; the wait panel must be
            // gone at the same time.
            Assert.True(run.RunUntil(() => run.Show().Contains(ChineseConfig.Tips[0][0])));
            Assert.Null(GameObject.Find("AlertWaitPanel"));
            NoErrors(run);
        }
    }

    [Fact]
    public void VipBuyButtonFollowsDaysLeft()
    {
        using (GameRun run = Enter())
        {
            UiVipInfo vip = Ui.pageShop.uiCharge.uiBuyVip.vipInfo;
            // Zero days left: the button offers buying instead of renewing, the remaining-time
            // label shows language entry 30117, and there is no daily gold.
            Main.data.character.vipReamainday = 0;
            Reopen(vip);
            Assert.Equal("goumai", vip.sprBuyFont.spriteName);
            Assert.Equal("[b]" + Lang(30117) + "[-]", vip.labRemainTime.text);
            Assert.Equal("xiaobuthui", vip.SprVipGetGold.spriteName);
            Main.data.character.vipReamainday = -5;                 // expired: no daily gold either
            Reopen(vip);
            Assert.Equal("xiaobuthui", vip.SprVipGetGold.spriteName);
            // The days field is written here as ten days in seconds. With that much left, the buy
            // background changes and its collider is off, so the button takes no touch.
            Main.data.character.vipReamainday = 10 * 86400;
            Reopen(vip);
            Assert.Equal("dabuthui", vip.sprBuyBg.spriteName);
            Assert.False(vip.sprBuyBg.GetComponent<BoxCollider>().enabled);
            NoErrors(run);
        }
    }

    [Fact]
    public void InviteCodeLengthServerErrorsAndConfirm()
    {
        using (GameRun run = Enter())
        {
            // D5 pads the ID with zeros to five digits, so ID 42 gives the 7-character code
            // "IV00042".
            string inviter = "IV" + Main.data.character.ID.ToString("D5");
            Send(run, "pageFriends", "_inviteCodeClick", "btnInviteCode");
            Assert.Contains("inviteInfo/LabTittle: " + Lang(30140), run.Show());
            Send(run, "InputCode", "set_value", inviter);
            Send(run, "inviteInfo", "_objClick", "BtnControl");
            // A player entering their own code gets the server's error at language entry 30142.
            WaitShown(run, "LabError: [b]" + Lang(30142) + "[-]");
            run.Restart();
            SignIn(run, "bob");
            WaitUi(run);
            Send(run, "pageFriends", "_inviteCodeClick", "btnInviteCode");
            Send(run, "InputCode", "set_value", "IV123");
            Send(run, "inviteInfo", "_objClick", "BtnControl");
            // "IV123" has only 5 characters, so it is rejected on the client at once with entry
            // 30141; no wait is needed here.
            Assert.Contains("LabError: [b]" + Lang(30141) + "[-]", run.Show());
            Send(run, "InputCode", "set_value", "IV99999");
            Send(run, "inviteInfo", "_objClick", "BtnControl");
            // "IV99999" has the right length, so it reaches the server, which answers with the
            // same error as for the player's own code.
            WaitShown(run, "LabError: [b]" + Lang(30142) + "[-]");
            Send(run, "InputCode", "set_value", inviter);
            Send(run, "inviteInfo", "_objClick", "BtnControl");
            // A valid code shows the inviter's name and opens the confirm and share buttons.
            WaitShown(run, "labPlayerName: [b]玩家");
            Send(run, "inviteInfo", "_objClick", "BtnInvite");
            Assert.True(run.RunUntilLog("_WXShare"));
            Send(run, "inviteInfo", "_objClick", "BtnControl");
            // BtnControl confirms this time and the server's answer closes the invite panel.
            Assert.True(run.RunUntil(() => !Ui.pageFriends.inviteInfo.gameObject.activeSelf));
            Send(run, "pageFriends", "_inviteCodeClick", "btnInviteCode");
            Send(run, "InputCode", "set_value", inviter);
            Send(run, "inviteInfo", "_objClick", "BtnControl");
            // Entering a code again after one was confirmed gives entry 30143.
            WaitShown(run, "LabError: [b]" + Lang(30143) + "[-]");
            NoErrors(run);
        }
    }

    [Fact]
    public void SpecialDrawCardsFreeThenGoldThenShort()
    {
        using (GameRun run = Enter())
        {
            UiSpecialLotteryItems items = Ui.pageShop.openShopBox.specialLotteryItems;
            // The free draw is taken even short of gold; then neither is left, so "again" is grey and sends nothing.
            Assert.True(Ui.pageShop.specialLottery.objFree.activeSelf);
            // The balance drops from 1000 to 50, below the price of a paid draw, so only the free
            // draw can go through.
            AddGold(-950);
            Assert.True(run.Click("btnSpecialLottery"));
            WaitShown(run, "specialLotteryItems/labItemName: 普通宝箱");
            Assert.False(Main.data.bag.IsFreeSpecialLottery());
            Assert.False(Ui.pageShop.specialLottery.objFree.activeSelf);
            // The grey sprite on "again" is the same one the other disabled buttons in these tests
            // use.
            Assert.Equal("dabuthui", items.lotteryAgain.GetComponent<UISprite>().spriteName);
            Assert.True(run.Click("lotteryAgain"));
            run.Run(1.2f);
            Assert.Equal(1000, Gold);
            // Four cards with the drawn equipment's names and the frame of its quality: plain for 1 and 2, coloured with a glow for 3 and 4.
            Assert.Equal(4, items.boxItemList.Count);
            // Maps each drawn equipment name to the frame sprite expected for its quality: the two
            // plain items share one frame, the other two have their own.
            Dictionary<string, string> frames = new Dictionary<string, string> { { "青铜剑", "kapai wenzi di" }, { "铁盾", "kapai wenzi di" },
                { "青龙刀", "kapaiwenzilandi" }, { "方天戟", "kapai wenzi zidi" } };
            foreach (UiSpecialLotteryItem card in items.boxItemList.Select(box => box.card))
            {
                Assert.Equal(card.labName[0].text, card.labName[1].text);
                Assert.Equal(frames[card.labName[0].text], card.spriWord.spriteName);
                // The quality sprite is enabled only for the frames that are not the plain one,
                // which is how the glow case is checked.
                Assert.Equal(card.spriWord.spriteName != "kapai wenzi di", card.spriQuality.enabled);
                Assert.False(card.objEffect.activeSelf);
            }
            // Each shield card must match one shield in the bag, so the bag count and the card
            // count are equal.
            Assert.Equal(Main.data.bag.GetCount(601002), items.boxItemList.Count(box => box.card.labName[0].text == "铁盾"));
            // Segment counts, then they fly to the bar, which counts up from 0 to the server's total.
            Assert.True(run.Click("backListener"));
            Assert.Contains("BoxItem/labSegment: x1", run.Show());
            run.Run(2.6f);
            // The bag already holds 4 segments while the bar still reads 0; the count-up only
            // starts after the second tap.
            Assert.Equal(new[] { 4, 0 }, new[] { Main.data.bag.GetCount(GameServer.EQUIP_SEGMENT_ID), int.Parse(Ui.topBar.LabEquipSegment[0].text) });
            Assert.True(run.Click("backListener"));
            // The bar counts up from 0 to 4 within three seconds of the tap.
            Assert.True(run.RunUntil(() => Ui.topBar.LabEquipSegment[0].text == "4", 3));
            Assert.True(run.Click("card"));
            Assert.Contains("EquipInfoTip/labLevel: Lv.1", run.Show());
            // With gold a draw, then "again" comes back and draws; short of gold the charge prompt opens.
            Assert.True(run.Click("btnSpecialLottery"));
            // Each paid draw costs 100 gold: 1000 goes to 900, and the "again" draw then takes it
            // to 800.
            Assert.True(run.RunUntil(() => Gold == 900));
            run.Run(0.7f);
            Assert.True(run.Click("lotteryAgain"));
            Assert.True(run.RunUntil(() => Gold == 800));
            // 800 less 750 leaves 50, so the charge prompt reports 50 missing for the next
            // 100-gold draw.
            AddGold(-750);
            Assert.True(run.Click("btnSpecialLottery"));
            Assert.Equal("50", Ui.GoCharge.labLackCount.text);
            NoErrors(run);
        }
    }

    [Fact]
    public void TopBarInfoCountsStarsAndButtons()
    {
        using (GameRun run = Enter())
        {
            UiTopBar bar = Ui.topBar;
            DataCharacter me = Main.data.character;
            string show = run.Show();
            // Each label has the index of its bar copy appended to its name, and the newline in
            // the check makes the whole value match, so "1000" cannot match "10000".
            foreach (string shown in new[] { "LabGold1: 1000", "LabEquipSegment1: 0", "LabSkillSegment0: 0", "LabPlayerName1: " + me.name,
                "LabPvpScore0: " + me.pvpPoint, "SprFrame1: " + me.pvpScoreInfo.headFrame, "LabStarInfo: 0/3" })
            {
                Assert.True(show.Contains("topBar/" + shown + "\n"), show);
            }
            // Copy 1 shows the VIP object and new-mail object, and copy 0 shows the VIP flag,
            // before anything is claimed.
            Assert.True(bar.ObjVip[1].activeSelf && bar.ObjVipFlag[0].activeSelf && bar.ObjNewMail[1].activeSelf);
            // A new head and claimed VIP gold reach every copy of the bar through the server's replies.
            Main.cmd.character.AlterHead("2");
            WaitShown(run, "topBar/TexHeadIcon1: 2");
            Send(run, "topBar", "ClickEvent", "BtnVip");
            Send(run, "vipInfo", "ClickEvent", "BtnGet");
            // Claiming clears the VIP flag on both copies at once, before the server's gold reply
            // arrives.
            Assert.False(bar.ObjVipFlag[0].activeSelf || bar.ObjVipFlag[1].activeSelf);
            Assert.True(run.RunUntil(() => bar.LabGold[0].text == "1100" && bar.LabGold[1].text == "1100"));
            // A gold gain counts up on the copy asked for; at the end every copy shows it.
            AddGold(200);
            // Starting from 1100, the 200 added gives 1300; only copy 0 counts up, so while it
            // moves it is strictly between 1101 and 1299 and copy 1 stays at 1100.
            bar.UpdateBaseInfo(UiGoLocation.GoType.MONEY, 0);
            Assert.True(run.RunUntil(() => bar.LabGold[0].text != "1100", 1));
            Assert.InRange(int.Parse(bar.LabGold[0].text), 1101, 1299);
            Assert.Equal("1100", bar.LabGold[1].text);
            // At the end of the count every copy shows the final 1300.
            Assert.True(run.RunUntil(() => bar.LabGold[1].text == "1300", 2));
            Assert.Equal("1300", bar.LabGold[0].text);
            Send(run, "topBar", "ClickEvent", "BtnStar");
            Assert.Contains("pagePve/StarReward/labStar", run.Show());
            run.Run(0.1f);
            Assert.True(run.Click("btnCloseStar"));
            run.Run(0.1f);
            // Closing the star reward popup must clear the bar's reference to it.
            Assert.True(bar.starReward == null);
            Send(run, "topBar", "ClickEvent", "BtnPlayer");
            Assert.True(Ui.PersonalInfo.gameObject.activeSelf);
            Send(run, "topBar", "ClickEvent", "BtnCharge");
            Assert.True(Ui.pageShop.uiCharge.gameObject.activeSelf);
            NoErrors(run);
        }
    }

    [Fact]
    public void TopBarStarRewardPopsOnceAfterPveElseBeats()
    {
        using (GameRun run = Enter())
        {
            UiTopBar bar = Ui.topBar;
            // Both stages have 3 stars, stage 1002 is unfinished, and the single star reward needs
            // 6 stars.
            Main.data.chapter.SetData(new[] { new ProtocolClient.StageInfo { id = 1001, star = 3, isFinish = true }, new ProtocolClient.StageInfo { id = 1002, star = 3 } },
                1002, 0, new[] { new VALBEZA.RewardStar { starCount = 6 } });
            bar.SetStarInfo(true);
            Assert.True(bar.ObjStarBeat.activeSelf);
            // Outside PvE, a reward that can be claimed makes the star icon beat and leaves the
            // plain star sprite hidden, with no popup.
            Assert.False(bar.SprStar.enabled);
            Assert.True(bar.starReward == null);
            Main.data.chapter.isFromPve = true;
            // Coming back from PvE stops the beat and opens the popup instead; a second call with
            // the same state keeps that same popup object rather than making a new one.
            bar.SetStarInfo(false);
            Assert.False(bar.ObjStarBeat.activeSelf);
            DW.UiStarReward popup = bar.starReward;
            Assert.NotNull(popup);
            bar.SetStarInfo(false);
            Assert.Same(popup, bar.starReward);
            Main.data.chapter.SetLastStageStarCount(3);
            Main.data.chapter.isFromPve = false;
            bar.SetStarInfo(true);
            // After the last stage's star count is set to 3 the label reads 3 of 6, and with the
            // reward not yet reachable the icon stops beating.
            Assert.Equal("3/6", bar.LabStarInfo.text);
            Assert.False(bar.ObjStarBeat.activeSelf);
            NoErrors(run);
        }
    }

    [Fact]
    public void DialogsAlertsMaskAndWidgets()
    {
        using (GameRun run = Enter())
        {
            string clicked = null;
            // The callback gets the clicked button's GameObject, which the local variable
            // captures.
            Main.tips.ShowDialogTwoBtn("两个按钮", go => clicked = go.name);
            Assert.Contains("UiDialog/dia/labDesc: 两个按钮", run.Show());
            Assert.True(run.Click("btnCancel"));
            Assert.Equal("btnCancel", clicked);
            Main.tips.AlertTip("一个按钮");
            // The one-button alert has no cancel button, so clicking it reports that nothing was
            // clicked.
            Assert.False(run.Click("btnCancel"));
            Assert.True(run.Click("btnConfirm"));
            Assert.DoesNotContain("一个按钮", run.Show());
            // Network error: the server goes away, the alert offers to reconnect, and play goes on.
            run.game.Stop();
            WaitShown(run, "TipsNetError/DescLabel: " + ChineseConfig.Tips[0][0]);
            // Starts the game server again before confirming, so that the reconnect started by the
            // confirm button can succeed.
            run.game.Start();
            Assert.True(run.Click("ConfirmBtn"));
            // The reconnect is checked through the repeating invoke of HBEexcuteTest on the
            // MonoTool.
            Assert.True(run.RunUntil(() => Main.monoTool.IsInvoking("HBEexcuteTest")));
            Main.tips.AlertNotify("通知", 0.3f);
            Assert.Contains("NotifyPanel/DescLabel: 通知", run.Show());
            run.Run(0.5f);
            // The notify panel shows for 0.3 seconds and is gone after 0.5.
            Assert.DoesNotContain("NotifyPanel", run.Show());
            // The warning shares the kept network alert's slot, so none shows while that alert is kept.
            Main.tips.AlertWarning(Vector3.zero);
            Assert.DoesNotContain("DontMovePanel", run.Show());
            // A panel with a shadow makes one mask while open and removes it when closed.
            UiPlayerInfo panel = Ui.playerInfo;
            panel.isEnableShadow = true;
            Reopen(panel);
            // Two reopens still leave exactly one mask, so opening again reuses the mask instead
            // of adding another.
            Reopen(panel);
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
            // The tip's panel depth is set one above its parent panel: 5 + 1 = 6.
            Assert.Equal(6, tip.GetComponent<UIPanel>().depth);
            Assert.Contains("touchTip/LabInfo: 提示", run.Show());
            SkillUiListItem item = EngineHost.CreateRoot("skillItem").AddComponent<SkillUiListItem>();
            // After SetInfo the item reports skill 101; UnLock(1) then hides both the black cover
            // and the combine button.
            item.SetInfo(Main.config.skill.GetSkillData(101, 1));
            Assert.Equal(101, item.GetSkillID());
            item.UnLock(1);
            Assert.False(item.black.activeSelf || item.btn_HeCheng.gameObject.activeSelf);
            NoErrors(run);
        }
    }
}

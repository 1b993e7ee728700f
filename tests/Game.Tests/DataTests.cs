/*
 * Checks the client-side data stores that hold what the server sends: friends, mail, missions,
 * new-player sign-in and monthly sign-in. The first test goes through a full login with `GameRun`
 * and `LoadingTests.EnterGame` and checks what the stores hold afterwards. The other tests build
 * each store directly and feed it protocol objects made by `Friend` and `Mail`, checking ordering,
 * counts and state flags.
 */
using System;
using System.Linq;
using ProtocolClient;
using VALBEZA;
using Xunit;

public class DataTests
{
    /// <summary>
    /// Type and status are stored as `sbyte` in the protocol type, so they are cast here.
    /// </summary>
    static FriendLink Friend(int id, int type, int status, int pvp, long login = 0)
    {
        return new FriendLink { playerid = id, type = (sbyte)type, status = (sbyte)status, pvppoint = pvp, lastLoginTime = login };
    }

    static MailHead Mail(int id, int status, params int[] counts)
    {
        // Builds one attached item per count given; with no counts the mail has an empty item
        // list.
        return new MailHead { mailId = id, status = (sbyte)status, itemList = counts.Select(c => new Item { count = c }).ToArray() };
    }

    static int[] Ids(DataFriends friends)
    {
        return friends.GetFriendList().Select(f => f.friendLink.playerid).ToArray();
    }

    [Fact]
    public void WhatTheServerSendsAfterLoginIsKept()
    {
        using (GameRun run = GameRun.Start())
        {
            LoadingTests.EnterGame(run);
            DataManager d = Main.data;
            // After login, the server's replies must already have filled the mail store, with
            // exactly one attachment left to collect.
            Assert.True(d.mail.IsLoadOver());
            Assert.False(d.mail.IsGetAllAttachment());
            Assert.Single(d.mail.GetAllAttachment());
            Assert.Empty(d.friends.GetFriendList());
            Assert.Empty(d.friends.GetInviteList());
            Assert.True(d.mission.IsCanFresh());
            Assert.Equal(1, d.newHandSign.GetNotFinishMission().index);
            Assert.Equal(DateTime.Today.Month, d.sign.GetCurSignMonth());
        }
    }

    [Fact]
    public void FriendOrderMessagesInvitesAndChatHistory()
    {
        DataFriends friends = new DataFriends();
        // The list is null, not empty, before the first set.
        Assert.Null(friends.GetFriendList());
        // Traced against the order below: 1 has a message; 2 (30 points) comes before 5 (20); 4
        // (type 0) and 3 (status 0) are offline, and 4's last login of 200 puts it before 3's 100.
        friends.SetFriendList(new[] { Friend(1, 1, 1, 10), Friend(2, 1, 1, 30), Friend(3, 1, 0, 90, 100), Friend(4, 0, 1, 90, 200), Friend(5, 1, 1, 20) });
        friends.SetNewMsg(1);
        // Messaged first, then the rest by PvP points, then offline (status 0 or type OFF_LINE) by last login.
        Assert.Equal(new[] { 1, 2, 5, 4, 3 }, Ids(friends));

        // A refresh keeps the message counts of those still there and drops the others.
        friends.SetFriendList(new[] { Friend(2, 1, 1, 30), Friend(1, 1, 1, 10) });
        Assert.Equal(new[] { 1, 2 }, Ids(friends));
        Assert.Null(friends.GetFriend(3));
        // Without its message, friend 1 falls behind 2 on points.
        friends.ClearMsg(1);
        Assert.Equal(new[] { 2, 1 }, Ids(friends));
        friends.ResetFriendInfo(2, 0, DataFriends.ON_LINE);
        // Resetting a friend to online stamps `lastLoginTime` with the current time, allowing five
        // seconds for the run.
        Assert.True(friends.GetFriend(2).lastLoginTime >= SystemTools.GetSystemTimestamp() - 5);
        Assert.Equal(new[] { 1, 2 }, Ids(friends));
        friends.RemoveFriendList(1);
        Assert.Equal(new[] { 2 }, Ids(friends));

        friends.SetInviteList(new[] { Friend(7, 0, 1, 0) });
        friends.AddInviteItem(Friend(7, 0, 1, 50));
        friends.AddInviteItem(Friend(8, 0, 1, 0));
        friends.RemoveInviteList(7);
        Assert.Equal(new[] { 8 }, friends.GetInviteList().Select(f => f.playerid));

        friends.AddFriendChat(1, 2, "a");
        friends.AddFriendChat(2, 1, "b");
        friends.AddFriendChat(1, 3, "c");
        // Chat history for id 2 keeps both directions of the chat with 1 and leaves out the chat
        // between 1 and 3.
        Assert.Equal(new[] { "a", "b" }, friends.GetChatInfoById(2).Select(c => c.chatInfo));
        Assert.Empty(friends.GetChatInfoById(9));
    }

    [Fact]
    public void MailCountsReadStatesAndAttachments()
    {
        DataMail mail = new DataMail();
        mail.loadCount = 3;
        // Four heads arrive for a `loadCount` of 3, one of them a repeat of id 1; the first status
        // of mail 1 is kept.
        mail.SaveMail(new[] { Mail(1, 0, 2), Mail(2, 2, 5), Mail(3, 1), Mail(1, 1) });
        Assert.True(mail.IsLoadOver());
        Assert.False(mail.IsMailReadAll());
        Assert.Equal(0, mail.GetAllMail()[0].status);

        // A new mail goes to the front of the list and raises `newMailCount` by one.
        mail.NewMail(Mail(4, 0, 0));
        Assert.Equal(new[] { 4, 1, 2, 3 }, mail.GetAllMailId());
        Assert.Equal(1, mail.newMailCount);
        // Mails with items, not yet fully handled; each unread one is counted as new again.
        Assert.Equal(new[] { 4, 1 }, mail.GetAllAttachment());
        Assert.Equal(3, mail.newMailCount);

        mail.GetAward(new[] { 1, 4, 2 });
        // Collecting mails 1, 4 and 2 leaves a new-mail count of 1.
        Assert.Equal(1, mail.newMailCount);
        Assert.True(mail.IsMailReadAll());
        // Collected mails are fully handled (status 2): nothing is left to collect.
        Assert.True(mail.IsGetAllAttachment());
        Assert.Empty(mail.GetAllAttachment());
        mail.SetMailHeadStatus(1, 1);
        Assert.False(mail.IsGetAllAttachment());

        mail.MailRead(Mail(3, 2, 7));
        // `MailRead` replaces the items of mail 3, which sits at index 3.
        Assert.Equal(7, mail.GetAllMail()[3].itemList[0].count);
        // Unknown id 9 is ignored; removing mail 2 also lowers `loadCount` to 2, so loading no
        // longer counts as over.
        mail.DeleteMail(new[] { 9, 2 });
        Assert.Equal(3, mail.GetMailLength());
        Assert.Equal(2, mail.loadCount);
        Assert.False(mail.IsLoadOver());
    }

    [Fact]
    public void MissionRefreshCountsAndCountdown()
    {
        DataMission mission = new DataMission();
        mission.CurSelectRewardId = 4;
        mission.SaveData(new SC_RewardMissionList { type = 2, finishTime = 2, freshCount = 3, allCount = 3 });
        Assert.Equal(2, mission.MissionType);
        // A refresh count equal to the total means the limit is reached and no refresh is allowed.
        Assert.True(mission.IsFullFreshCount());
        Assert.False(mission.IsCanFresh());
        for (int i = 0; i < 3; i++)
        {
            // Three countdowns from 2 are expected to stop at 0.
            mission.FinishTimeCountDown();
        }
        Assert.Equal(0, mission.GetFinishTime());

        mission.SaveData(new SC_RewardMissionList { freshCount = 4, allCount = 3, RewardItemList = new RewardItem[1] });
        Assert.False(mission.IsFullFreshCount());
        Assert.True(mission.IsCanFresh());
        // The selected reward id set before the loads survives both of them.
        Assert.Equal(4, mission.CurSelectRewardId);
    }

    [Fact]
    public void NewPlayerSignDaysAndEnd()
    {
        DataNewHandSign sign = new DataNewHandSign();
        FreshMissionReward[] days =
        {
            new FreshMissionReward { index = 1, signtype = 2, type = 2 },
            new FreshMissionReward { index = 2, signtype = 1, type = 1 },
            new FreshMissionReward { index = 3, signtype = 0, type = 2 },
        };
        sign.SaveData(new SC_FreshPersonMissionList { FreshPersonMissionLists = days });
        Assert.False(sign.IsOverMissionReward());
        Assert.True(sign.IsSign());
        // Day 1 has sign type 2 and mission type 2; day 2 is the first day not finished.
        Assert.Equal(2, sign.GetNotFinishMission().index);

        sign.NewPlayerHandSign(2);
        Assert.Equal(2, sign.GetDataByDayIndex(2).signtype);
        Assert.False(sign.IsSign());
        // Signed but the day's mission is not done (type 1), so it is still the one to finish.
        Assert.Equal(2, sign.GetNotFinishMission().index);
        Assert.Null(sign.GetMissionReward(9));

        // A result of -1 marks the reward as over, and so does a reply of type 1.
        sign.SaveData(new SC_FreshPersonMissionList { FreshPersonMissionLists = days, result = -1 });
        Assert.True(sign.IsOverMissionReward());
        sign.SaveData(new SC_FreshPersonMissionList { FreshPersonMissionLists = days, type = 1 });
        Assert.True(sign.IsOverMissionReward());
    }

    [Fact]
    public void MonthlySignCountAndTodayFlag()
    {
        DataSign sign = new DataSign();
        // The arguments are month, sign count and today's flag; a flag of 1 marks today as signed.
        sign.SaveSignData(3, 5, 0);
        Assert.False(sign.IsTodaySign());
        sign.SaveSignData(3, 5, 1);
        Assert.True(sign.IsTodaySign());
        sign.AddSignCount();
        // `AddSignCount` raises the count of 5 to 6.
        Assert.Equal(6, sign.GetCurSignCount());
        sign.SaveSignData(4, 1, 0);
        Assert.Equal(new[] { 4, 1 }, new[] { sign.GetCurSignMonth(), sign.GetCurSignCount() });
        Assert.False(sign.IsTodaySign());           // a later day's login, not signed yet
    }
}

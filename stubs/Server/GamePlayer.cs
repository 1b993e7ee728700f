// Stand-in for one account and its character on the game server (GameServer), kept in memory.
using System;
using System.Collections.Generic;
using ProtocolClient;
using VALBEZA;

public class GamePlayer
{
    public int id, power, pvpPoint, pvpTotal, renames, inviter, signDays, currentStage;
    public string account, password, name, headicon = "1", inviteCode;
    public bool guest, wx;
    /// <summary>The PvE battle being fought (0: none) and its stage.</summary>
    public long instance;
    public int instanceStage;
    /// <summary>Unix seconds: start of the running stamina countdown, end of VIP.</summary>
    public long powerTime, vipUntil;
    public DateTime dailyGold, signDate;
    public Dictionary<int, int> items = new Dictionary<int, int>();
    public List<StageInfo> stages = new List<StageInfo>();
    public List<RewardStar> rewardStars = new List<RewardStar>();
    /// <summary>friends: ids of friends; invites: ids of players who asked to be friends; invitees: who entered my code.</summary>
    public List<int> friends = new List<int>(), invites = new List<int>(), invitees = new List<int>();
    public HashSet<string> usedCodes = new HashSet<string>();
    public List<MailHead> mails = new List<MailHead>();
    public Dictionary<int, string> mailText = new Dictionary<int, string>();

    public int Count(int itemId)
    {
        int n;
        items.TryGetValue(itemId, out n);
        return n;
    }

    public void Add(int itemId, int n)
    {
        items[itemId] = Count(itemId) + n;
    }

    public Reward Bag()
    {
        List<Item> list = new List<Item>();
        foreach (KeyValuePair<int, int> kv in items)
        {
            list.Add(new Item { id = kv.Key, count = kv.Value });
        }
        return new Reward { items = list.ToArray() };
    }

    public int FinishedStages()
    {
        return stages.FindAll(s => s.isFinish).Count;
    }

    /// <summary>Stamina now: one point back every GameServer.POWER_SECONDS up to the total.</summary>
    public PowerInfo Power(long now)
    {
        long back = (now - powerTime) / GameServer.POWER_SECONDS;
        power = (int)Math.Min(GameServer.POWER_TOTAL, power + back);
        powerTime = power == GameServer.POWER_TOTAL ? now : powerTime + back * GameServer.POWER_SECONDS;
        long remain = power < GameServer.POWER_TOTAL ? GameServer.POWER_SECONDS - (now - powerTime) : 0;
        return new PowerInfo { total = GameServer.POWER_TOTAL, power = (short)power, remainTime = remain };
    }
}

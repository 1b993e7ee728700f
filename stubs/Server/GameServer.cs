// Stand-in for the game server (TCP): keeps accounts and players in memory and answers every request the client sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using NetLib;
using ProtocolClient;
using VALBEZA;

public class GameServer
{
    public const int START_GOLD = 1000, START_FREE_LOTTERY = 1, START_POWER = 20, POWER_TOTAL = 30, POWER_SECONDS = 300;
    public const int POWER_GOLD = 50, BATTLE_POWER = 1, VIP_DAILY_GOLD = 100, START_VIP_SECONDS = 2 * 86400, VIP_KEEP_DAYS = 3;
    /// <summary>Bag items holding the equipment and skill segment totals (read by the top bar).</summary>
    public const int EQUIP_SEGMENT_ID = 9000000, SKILL_SEGMENT_ID = 8000000;
    public const int LOTTERY_GOLD = 100, RENAME_GOLD_FIRST = 50, RENAME_GOLD = 100, MAX_INVITEE_STAGES = 10, MAX_INVITEES = 10;
    /// <summary>Every player's fight stats, the skill carried from the start and the normal attack that every side has.</summary>
    public const int PLAYER_ATK = 30, PLAYER_HP = 120, START_SKILL = 1, NORMAL_ATTACK = 4;
    /// <summary>Redeem codes and their gold, each usable once per player.</summary>
    public static readonly Dictionary<string, int> RedeemCodes = new Dictionary<string, int> { { "GIFT2017", 500 }, { "VIP2017", 200 } };

    /// <summary>The only client version accepted.</summary>
    public string Version { get; set; } = "V1.1.5.2";

    private readonly int port;
    private readonly object sync = new object();
    private TcpListener listener;
    private readonly List<GameSession> sessions = new List<GameSession>();
    private readonly Dictionary<int, GamePlayer> players = new Dictionary<int, GamePlayer>();
    private readonly Dictionary<string, GamePlayer> accounts = new Dictionary<string, GamePlayer>();
    /// <summary>"channel:id" of device, SDK, WeChat and Facebook logins.</summary>
    private readonly Dictionary<string, GamePlayer> links = new Dictionary<string, GamePlayer>();
    private readonly List<int> battleIds = new List<int>();
    private readonly Dictionary<int, XmlElement> battles = new Dictionary<int, XmlElement>(), monsters = new Dictionary<int, XmlElement>(), drops = new Dictionary<int, XmlElement>();
    /// <summary>The special draw gives the equipment the monsters carry.</summary>
    private readonly List<int> lotteryPool = new List<int>();
    /// <summary>Ids of goods.xml: a drawn goods item counts as a skill segment, anything else as an equipment segment.</summary>
    private readonly HashSet<int> goods = new HashSet<int>();
    private readonly Random random = new Random();
    private int nextId = 10001, nextMailId = 1;
    private long nextInstance = 1;

    public GameServer(int port, string dataDir)
    {
        this.port = port;
        foreach (XmlElement e in _rows(Path.Combine(dataDir, "battle.xml")))
        {
            battleIds.Add(_int(e, "ID"));
            battles[_int(e, "ID")] = e;
        }
        foreach (XmlElement e in _rows(Path.Combine(dataDir, "battle_drop.xml"))) drops[_int(e, "ID")] = e;
        foreach (XmlElement e in _rows(Path.Combine(dataDir, "goods.xml"))) goods.Add(_int(e, "ID"));
        foreach (XmlElement e in _rows(Path.Combine(dataDir, "monster.xml")))
        {
            monsters[_int(e, "ID")] = e;
            foreach (int equip in _ints(e.GetAttribute("equip")))
            {
                if (!lotteryPool.Contains(equip)) lotteryPool.Add(equip);
            }
        }
    }

    public void Start()
    {
        TcpListener l = listener = new TcpListener(IPAddress.Loopback, port);
        l.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    GameSession s = new GameSession(l.AcceptTcpClient());
                    lock (sync) sessions.Add(s);
                    new Thread(() => _serve(s)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
            }
        }) { IsBackground = true }.Start();
    }

    /// <summary>Closes the port and every connection; the accounts stay for a later Start.</summary>
    public void Stop()
    {
        listener.Stop();
        lock (sync)
        {
            foreach (GameSession s in sessions) s.client.Close();
            sessions.Clear();
        }
    }

    private void _serve(GameSession s)
    {
        try
        {
            byte[] frame;
            while ((frame = NetSocket.ReadFrame(s.stream)) != null)
            {
                lock (sync) _handle(s, NetSocket.GetCmd(frame), frame);
            }
        }
        catch (Exception e)
        {
            if (!(e is IOException || e is ObjectDisposedException)) Console.WriteLine("game server: " + e);
        }
        lock (sync) sessions.Remove(s);
        s.client.Close();
    }

    private void _handle(GameSession s, int cmd, byte[] frame)
    {
        switch (cmd)
        {
            case CmdId.CHECK_VERSION:
                if (NetSocket.Read<CS_Request>(frame).text == Version) s.Send(cmd, null);
                else _refuse(s, cmd, "客户端版本过低, 请前去更新客户端");
                return;
            case CmdId.REGISTER:
                CS_Login reg = NetSocket.Read<CS_Login>(frame);
                if (accounts.ContainsKey(reg.account)) _refuse(s, cmd, "账号已存在");
                else
                {
                    _newPlayer(reg.account, reg.password, reg.account);
                    s.Send(cmd, null);
                }
                return;
            case CmdId.LOGIN:
                _login(s, NetSocket.Read<CS_Login>(frame));
                return;
            case CmdId.HEARTBEAT:
                s.Send(cmd, null);
                return;
        }
        GamePlayer p = s.player;
        if (p == null)
        {
            _refuse(s, cmd, "请先登录");
            return;
        }
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        CS_Request r = cmd == CmdId.INVITE || cmd == CmdId.LINK_ACCOUNT || cmd == CmdId.BATTLE_RESULT ? null : NetSocket.Read<CS_Request>(frame);
        switch (cmd)
        {
            case CmdId.CHARACTER_LIST:
                DateTime today = DateTime.Today;
                s.Send(cmd, new SC_CharacterList
                {
                    id = p.id, name = p.name, headicon = p.headicon, isWXUser = p.wx, isGetDailyBonus = p.dailyGold == today,
                    vipReamainday = (int)Math.Max(0, p.vipUntil - now), keepdays = VIP_KEEP_DAYS, viplevel = p.vipUntil > now ? 1 : 0,
                    pvpPoint = p.pvpPoint, pvpTotal = p.pvpTotal, power = p.Power(now), hp = PLAYER_HP, skills = new[] { START_SKILL, NORMAL_ATTACK }, items = p.Bag().items, stages = p.stages.ToArray(),
                    currentStage = p.currentStage, skillUnlockStage = battleIds.Count > 1 ? battleIds[1] : 0, rewardStars = p.rewardStars.ToArray(),
                    signMonth = today.Month - 1, signDay = p.signDays, signType = p.signDate == today ? 1 : 0
                });
                break;
            case CmdId.SET_LANGUAGE:
                break;
            case CmdId.PLAYER_DETAIL:
                GamePlayer target;
                if (!players.TryGetValue(r.value, out target))
                {
                    _refuse(s, cmd, "玩家不存在");
                    break;
                }
                int stars = 0, equips = 0;
                foreach (StageInfo stage in target.stages) stars += stage.star;
                foreach (int item in target.items.Keys) if (lotteryPool.Contains(item)) equips++;
                s.Send(cmd, new PlayerDetailInfo
                {
                    playerid = target.id, name = target.name, playerIconId = _icon(target), pvpPoint = target.pvpPoint, pvpPointTop = target.pvpPoint,
                    pvpAllPointTop = target.pvpPoint, totalStars = stars, itemCount = equips, currentStage = target.currentStage, skills = "|", items = "|"
                });
                break;
            case CmdId.PLAYER_POWER:
                s.Send(cmd, p.Power(now));
                break;
            case CmdId.BUY_POWER:
                if (_pay(s, cmd, p, POWER_GOLD))
                {
                    p.power = POWER_TOTAL;
                    s.Send(cmd, p.Power(now));
                }
                break;
            case CmdId.VIP_GOLD:
                if (p.vipUntil <= now) _refuse(s, cmd, "VIP已过期");
                else if (p.dailyGold == DateTime.Today) _refuse(s, cmd, "今天已经领取");
                else
                {
                    p.dailyGold = DateTime.Today;
                    p.Add(DataBag.GOLD_ID, VIP_DAILY_GOLD);
                    s.Send(CmdId.BAG, p.Bag());
                    s.Send(cmd, null);
                }
                break;
            case CmdId.APPLE_KEY:
                string code = (r.text ?? string.Empty).Trim();
                int gold;
                if (!RedeemCodes.TryGetValue(code, out gold)) _refuse(s, cmd, "兑换码无效");
                else if (!p.usedCodes.Add(code)) _refuse(s, cmd, "兑换码已经使用过");
                else
                {
                    p.Add(DataBag.GOLD_ID, gold);
                    s.Send(CmdId.BAG, p.Bag());
                    s.Send(cmd, new Reward { items = new[] { new Item { id = DataBag.GOLD_ID, count = gold } } });
                }
                break;
            case CmdId.LINK_ACCOUNT:
                CS_LinkAccount link = NetSocket.Read<CS_LinkAccount>(frame);
                bool isWX = link.loginType == (int)DefCharacter.LoginType.WXCHAT;
                string key = (isWX ? DefLogin.SDKChannel.WX : DefLogin.SDKChannel.Facebook) + ":" + link.linkId;
                GamePlayer other;
                if (links.TryGetValue(key, out other) && other != p) _refuse(s, cmd, "该账号已绑定其他角色");
                else
                {
                    links[key] = p;
                    p.wx |= isWX;
                    s.Send(cmd, link);
                }
                break;
            case CmdId.ALTER_NAME:
                r.text = (r.text ?? string.Empty).Trim();
                if (r.text == string.Empty) _refuse(s, cmd, "名字不能为空");
                else if (_pay(s, cmd, p, p.renames == 0 ? RENAME_GOLD_FIRST : RENAME_GOLD))
                {
                    p.name = r.text;
                    p.renames++;
                    s.Send(cmd, r);
                }
                break;
            case CmdId.ALTER_HEAD:
                p.headicon = r.text;
                s.Send(cmd, r);
                break;
            case CmdId.MANAGE_FRIEND:
                _manageFriend(s, p, r);
                break;
            case CmdId.READ_MAIL:
                MailHead mail = p.mails.Find(m => m.mailId == r.value);
                if (mail == null)
                {
                    _refuse(s, cmd, "邮件不存在");
                    break;
                }
                if (mail.status == 0) mail.status = 1;
                s.Send(cmd, new SC_ReadMail { head = mail, content = p.mailText[mail.mailId] });
                break;
            case CmdId.MAIL_AWARD:
                foreach (MailHead m in p.mails.FindAll(m => Array.IndexOf(r.ids, m.mailId) >= 0 && m.status != 2))
                {
                    foreach (Item item in m.itemList) p.Add(item.id, item.count);
                    m.status = 2;
                }
                s.Send(CmdId.BAG, p.Bag());
                s.Send(cmd, r);
                break;
            case CmdId.MAIL_DELETE:
                p.mails.RemoveAll(m => Array.IndexOf(r.ids, m.mailId) >= 0);
                s.Send(cmd, r);
                break;
            case CmdId.PLAYER_BATTLE:
                XmlElement battle;
                if (!battles.TryGetValue(r.value, out battle)) _refuse(s, cmd, "关卡不存在");
                else if (p.Power(now).power < BATTLE_POWER) _refuse(s, cmd, "体力不足");
                else
                {
                    p.power -= BATTLE_POWER;
                    p.instance = nextInstance++;
                    p.instanceStage = r.value;
                    s.Send(cmd, new SC_PlayStage { instanceId = p.instance, stageId = r.value, monsterInfo = _monster(_int(battle, "bossID")) });
                }
                break;
            case CmdId.BATTLE_RESULT:
                CS_BattleResult result = NetSocket.Read<CS_BattleResult>(frame);
                if (result.instanceId == 0 || result.instanceId != p.instance)
                {
                    _refuse(s, cmd, "战斗不存在");
                    break;
                }
                p.instance = 0;
                // Stars for a win by the hp left: two thirds or more 3, a third or more 2, else 1.
                int star = !result.isWin ? 0 : result.hp * 3 >= PLAYER_HP * 2 ? 3 : result.hp * 3 >= PLAYER_HP ? 2 : 1;
                if (star > 0) _finishStage(p, p.instanceStage, star);
                s.Send(CmdId.BAG, p.Bag());
                s.Send(cmd, new SC_BattleResult { star = star, stages = p.stages.ToArray(), currentStage = p.currentStage });
                break;
            case CmdId.PVP_MATCH:
                _pvpMatch(s, p);
                break;
            case CmdId.INVITE:
                _invite(s, p, NetSocket.Read<Invitation>(frame));
                break;
            case CmdId.SPECIAL_LOTTERY:
                if (p.Count(DataBag.FREE_SPECIAL_LOTTERY_ID) > 0) p.Add(DataBag.FREE_SPECIAL_LOTTERY_ID, -1);
                else if (!_pay(s, cmd, p, LOTTERY_GOLD)) break;
                Item[] draw = new Item[4];
                for (int i = 0; i < draw.Length; i++)
                {
                    draw[i] = new Item { id = lotteryPool.Count > 0 ? lotteryPool[random.Next(lotteryPool.Count)] : 0, count = 1 };
                    p.Add(draw[i].id, 1);
                    p.Add(goods.Contains(draw[i].id) ? SKILL_SEGMENT_ID : EQUIP_SEGMENT_ID, 1);
                }
                s.Send(cmd, new Reward { items = draw });
                s.Send(CmdId.BAG, p.Bag());
                break;
            default:
                _refuse(s, cmd, "未知指令 " + cmd);
                break;
        }
    }

    /// <summary>Normal: name and password; quick: a device id (or the guest account it gave); the rest: an SDK,
    /// WeChat or Facebook id, each making an account on first use.</summary>
    private void _login(GameSession s, CS_Login r)
    {
        GamePlayer p;
        DefLogin.SDKChannel channel = (DefLogin.SDKChannel)r.channel;
        bool quick = channel == DefLogin.SDKChannel.QuickLoginSGXX;
        if (channel == DefLogin.SDKChannel.Normal)
        {
            if (!accounts.TryGetValue(r.account ?? string.Empty, out p) || p.guest || p.password != r.password)
            {
                _refuse(s, CmdId.LOGIN, "账号或密码错误");
                return;
            }
        }
        else if (!(quick && accounts.TryGetValue(r.account, out p) && p.guest))
        {
            string key = channel + ":" + (r.session ?? r.account);
            if (!links.TryGetValue(key, out p))
            {
                p = links[key] = _newPlayer((quick ? "guest" : channel + "_") + nextId, string.Empty, "玩家" + nextId);
                p.guest = quick;
                p.wx = channel == DefLogin.SDKChannel.WX;
            }
        }
        s.player = p;
        s.Send(CmdId.LOGIN, new SC_Login { accountId = p.id, account = p.account });
        s.Send(CmdId.MAIL_LIST, new SC_MailList { list = p.mails.ToArray(), total = p.mails.Count });
        _friendLists(p);
        s.Send(CmdId.REWARD_MISSION_LIST, new SC_RewardMissionList { type = 1, finishTime = 3600, allCount = 3,
            RewardItemList = new[] { new RewardItem { itemId = DataBag.GOLD_ID, count = 100 }, new RewardItem { itemId = DataBag.FREE_SPECIAL_LOTTERY_ID, count = 1 } } });
        FreshMissionReward[] days = new FreshMissionReward[7];
        for (int i = 0; i < days.Length; i++) days[i] = new FreshMissionReward { index = i + 1, signtype = i == 0 ? 1 : 0, type = 1 };
        s.Send(CmdId.FRESH_MISSION_LIST, new SC_FreshPersonMissionList { FreshPersonMissionLists = days });
    }

    /// <summary>A won stage keeps its best stars, opens the stage after it and pays its reward (the drop of maxStarReward).</summary>
    private void _finishStage(GamePlayer p, int id, int star)
    {
        StageInfo stage = p.stages.Find(x => x.id == id);
        if (stage == null) p.stages.Add(stage = new StageInfo { id = id });
        stage.star = Math.Max(stage.star, star);
        stage.isFinish = true;
        int next = battleIds.Find(b => _int(battles[b], "pre") == id);
        if (next != 0 && !p.stages.Exists(x => x.id == next))
        {
            p.stages.Add(new StageInfo { id = next });
            p.currentStage = next;
        }
        XmlElement drop;
        if (!drops.TryGetValue(_int(battles[id], "maxStarReward"), out drop)) return;
        foreach (string item in drop.GetAttribute("drop").Split('-'))
        {
            int[] pair = _ints(item);
            if (pair.Length == 2) p.Add(pair[0], pair[1]);
        }
    }

    private GamePlayer _newPlayer(string account, string password, string name)
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        GamePlayer p = new GamePlayer { id = nextId++, account = account, password = password, name = name, power = START_POWER, powerTime = now, vipUntil = now + START_VIP_SECONDS };
        p.inviteCode = "IV" + p.id.ToString("D5");
        p.Add(DataBag.GOLD_ID, START_GOLD);
        p.Add(DataBag.FREE_SPECIAL_LOTTERY_ID, START_FREE_LOTTERY);
        if (battleIds.Count > 0)
        {
            p.currentStage = battleIds[0];
            p.stages.Add(new StageInfo { id = battleIds[0] });
        }
        for (int i = 1; i <= 3; i++) p.rewardStars.Add(new RewardStar { starCount = 3 * i });
        _mail(p, "欢迎", "欢迎来到游戏!", new Item[0]);
        _mail(p, "新手礼包", "送上100金币, 请查收附件。", new[] { new Item { id = DataBag.GOLD_ID, count = 100 } });
        accounts[account] = p;
        players[p.id] = p;
        return p;
    }

    private void _mail(GamePlayer p, string title, string text, Item[] items)
    {
        MailHead head = new MailHead { mailId = nextMailId++, title = title, itemList = items, time = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
        p.mails.Add(head);
        p.mailText[head.mailId] = text;
    }

    /// <summary>3 asks target to be a friend, 4 accepts its request, 5 refuses it, 6 removes the friend.</summary>
    private void _manageFriend(GameSession s, GamePlayer p, CS_Request r)
    {
        GamePlayer target;
        if (!players.TryGetValue(r.id, out target) || target == p)
        {
            _refuse(s, CmdId.MANAGE_FRIEND, "玩家不存在");
            return;
        }
        switch (r.value)
        {
            case CmdFriendChat.FRIEND_REQUEST:
                if (p.friends.Contains(target.id))
                {
                    _refuse(s, CmdId.MANAGE_FRIEND, "已经是好友");
                    return;
                }
                if (!target.invites.Contains(p.id))
                {
                    target.invites.Add(p.id);
                    _push(target, CmdId.FRIEND_INVITE, _link(p));
                }
                break;
            case CmdFriendChat.FRIEND_ACCEPT:
                if (!p.invites.Remove(target.id))
                {
                    _refuse(s, CmdId.MANAGE_FRIEND, "没有这个好友请求");
                    return;
                }
                if (!p.friends.Contains(target.id)) p.friends.Add(target.id);
                if (!target.friends.Contains(p.id)) target.friends.Add(p.id);
                break;
            case CmdFriendChat.FRIEND_REFUSE:
                p.invites.Remove(target.id);
                break;
            case CmdFriendChat.FRIEND_REMOVE:
                p.friends.Remove(target.id);
                target.friends.Remove(p.id);
                break;
        }
        s.Send(CmdId.MANAGE_FRIEND, r);
        if (r.value == CmdFriendChat.FRIEND_ACCEPT || r.value == CmdFriendChat.FRIEND_REMOVE)
        {
            _friendLists(p);
            _friendLists(target);
        }
    }

    /// <summary>Pushes the friend list and the friend requests to the player if online.</summary>
    private void _friendLists(GamePlayer p)
    {
        _push(p, CmdId.FRIEND_LIST, new SC_FriendList { list = p.friends.ConvertAll(id => _link(players[id])).ToArray() });
        _push(p, CmdId.FRIEND_INVITE_LIST, new SC_FriendList { list = p.invites.ConvertAll(id => _link(players[id])).ToArray() });
    }

    private void _push(GamePlayer p, int cmd, object msg)
    {
        foreach (GameSession s in sessions)
        {
            if (s.player == p) s.Send(cmd, msg);
        }
    }

    private FriendLink _link(GamePlayer p)
    {
        bool online = sessions.Exists(s => s.player == p);
        return new FriendLink { playerid = p.id, name = p.name, iconId = _icon(p), status = (sbyte)(online ? 1 : 0), type = (sbyte)(online ? DataFriends.ON_LINE : DataFriends.OFF_LINE), pvppoint = p.pvpPoint, lastLoginTime = p.powerTime };
    }

    private void _invite(GameSession s, GamePlayer p, Invitation r)
    {
        GamePlayer inviter = null;
        foreach (GamePlayer x in players.Values)
        {
            if (x.inviteCode == r.code) inviter = x;
        }
        Invitation.Error error = inviter == null || inviter == p ? Invitation.Error.INVAILD
            : p.inviter != 0 ? Invitation.Error.ALREADY_INVITER
            : p.FinishedStages() > MAX_INVITEE_STAGES ? Invitation.Error.LEVEL_OVERFLOW
            : inviter.invitees.Count >= MAX_INVITEES ? Invitation.Error.TOO_MANY_TIMES
            : inviter.FinishedStages() < p.FinishedStages() ? Invitation.Error.INSUFFICIENT_INVITER : 0;
        if (error != 0)
        {
            s.Send(CmdId.ERROR, new SC_Error { cmd = CmdId.INVITE, code = (int)error, msg = error.ToString() });
            return;
        }
        if (r.option == (int)Invitation.InviteOption.CONFIRM)
        {
            p.inviter = inviter.id;
            inviter.invitees.Add(p.id);
        }
        s.Send(CmdId.INVITE, new Invitation { code = r.code, option = r.option, name = inviter.name, iconId = _icon(inviter) });
    }

    /// <summary>A computer opponent: the boss of the first stage, on that stage's map.</summary>
    private void _pvpMatch(GameSession s, GamePlayer p)
    {
        int map = battleIds.Count > 0 ? battleIds[0] : 0;
        MonsterInfo boss = _monster(map == 0 ? 0 : _int(battles[map], "bossID"));
        Role bot = new Role { id = boss.id, name = boss.desc, iconId = 1, pvpPoint = p.pvpPoint, gender = 1 };
        SkillSlot[] skills = Array.ConvertAll(boss.skills, id => new SkillSlot { skill = new SkillInfo { skillId = id, skillLevel = 1 } });
        s.Send(CmdId.PVP_MATCH, new SC_PvPMatch { target = bot });
        s.Send(CmdId.PVP_MATCH_START, new SC_PvPMatchStart
        {
            instance = new Instance { id = nextInstance++, mapId = map },
            target = new PlayerInfo { role = bot, properties = new PlayerProperties { atk = boss.atk, hp = boss.hp }, skills = skills },
            self = new PlayerInfo { role = new Role { id = p.id, name = p.name, iconId = _icon(p), pvpPoint = p.pvpPoint }, properties = new PlayerProperties { atk = PLAYER_ATK, hp = PLAYER_HP },
                skills = new[] { new SkillSlot { skill = new SkillInfo { skillId = START_SKILL, skillLevel = 1 } } } }
        });
        Cell[] board = new Cell[49];
        for (int i = 0; i < board.Length; i++) board[i] = new Cell { x = i % 7, y = i / 7, color = random.Next(5) };
        p.pvpTotal++;
        s.Send(CmdId.PVP_GAME_START, new SC_GameStart { list = board, nextPlayer = p.id });
    }

    private MonsterInfo _monster(int id)
    {
        XmlElement m;
        monsters.TryGetValue(id, out m);
        List<int> equip = new List<int>(_ints(_attr(m, "equip")));
        equip.RemoveAll(e => e == 0);
        return new MonsterInfo
        {
            id = id, desc = _attr(m, "desc"), type = _int(m, "type"), atk = _int(m, "atk"), hp = _int(m, "hp"), skills = _ints(_attr(m, "skill")),
            items = equip.ToArray(), ai = new AIFactorInfo { hpHigher = _attr(m, "hpHigher"), hpLower = _attr(m, "hpLower") }
        };
    }

    private bool _pay(GameSession s, int cmd, GamePlayer p, int gold)
    {
        if (p.Count(DataBag.GOLD_ID) < gold)
        {
            _refuse(s, cmd, "金币不足");
            return false;
        }
        p.Add(DataBag.GOLD_ID, -gold);
        s.Send(CmdId.BAG, p.Bag());
        return true;
    }

    private static void _refuse(GameSession s, int cmd, string msg)
    {
        s.Send(CmdId.ERROR, new SC_Error { cmd = cmd, msg = msg });
    }

    private static int _icon(GamePlayer p)
    {
        int icon;
        return int.TryParse(p.headicon, out icon) ? icon : 1;
    }

    private static List<XmlElement> _rows(string file)
    {
        List<XmlElement> rows = new List<XmlElement>();
        if (File.Exists(file))
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            foreach (XmlElement e in doc.GetElementsByTagName("item")) rows.Add(e);
        }
        return rows;
    }

    private static string _attr(XmlElement e, string name)
    {
        return e == null ? string.Empty : e.GetAttribute(name);
    }

    private static int _int(XmlElement e, string name)
    {
        int v;
        int.TryParse(_attr(e, name), out v);
        return v;
    }

    private static int[] _ints(string text)
    {
        List<int> list = new List<int>();
        foreach (string part in text.Split(','))
        {
            int v;
            if (int.TryParse(part, out v)) list.Add(v);
        }
        return list.ToArray();
    }
}

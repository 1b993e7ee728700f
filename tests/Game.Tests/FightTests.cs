using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using ProtocolClient;
using UnityEngine;
using Xunit;

public class FightTests
{
    const PVEDef.Controller PLAYER = PVEDef.Controller.PLAYER, NPC = PVEDef.Controller.NPC;

    /// <summary>Logs in (SDK unless the saved login does it) and waits for the UI scene.</summary>
    static void EnterGame(GameRun run)
    {
        Assert.True(run.RunUntil(() => Main.guide.isConnect));
        if (!run.RunUntil(() => Main.scene.login == null, 2f))
        {
            run.Send("Main", "sdkLoginCallback", "fighter");
        }
        Assert.True(run.RunUntil(() => Main.scene.ui != null, 40f));
    }

    /// <summary>
    /// The fight scene as the battle reply opens it, without servers: every table of data/xml is loaded first, then
    /// DataReadyFight.SetBattleData and the frames that load and start the scene.
    /// </summary>
    static SceneFightPVE Scene(int stageId = 1002, string hpHigher = "0,1-2,3", string hpLower = "2,3-0,1")
    {
        EngineHost.Reset();
        GameObject main = EngineHost.CreateRoot("Main");
        Main.monoTool = main.AddComponent<MonoTool>();
        main.AddComponent<AudioSource>();
        main.AddComponent<AudioSource>().clip = Resources.Load("Sound/ui") as AudioClip;
        MonoTool.languageType = MonoTool.langType.CHINESE;
        Main.sound = new SoundManager();
        Main.netResource = new NetResource();
        Main.scene = new SceneManager();
        Main.config = new ConfigManager();
        LoadingConfig loading = new LoadingConfig();
        loading.Init();
        foreach (DefLoading.LoadingRes res in loading.GetLoadingList())
        {
            Main.config.SetConfig(res.configType, res.configFun, new object[] { Xml(res.fileName) });
        }
        Main.config.SetConfig(ConfigManager.GEM, "SetGemStartData", new object[] { Xml("301.xml") });
        Main.config.SetConfig(ConfigManager.CHAPTER, "SetBattlePathData", new object[] { Xml("p1001.xml") });
        Main.config.SetConfig(ConfigManager.PLAY_MODEL, "SetModelData", new object[] { Xml("pm_401.xml") });
        Main.config.SetConfig(ConfigManager.PLAY_MODEL, "SetModelData", new object[] { Xml("pm_402.xml") });
        Main.data = new DataManager();
        Main.data.character.hp = 1000;
        Main.data.character.skillArray = new[] { 1 };
        Main.data.character.equipArray = new[] { 601002 };
        Main.data.character.equipLevelArray = new[] { 1 };
        Main.data.readyFight.SetBattleData(new SC_PlayStage { stageId = stageId, monsterInfo = new MonsterInfo { id = 2002, hp = 800,
            skills = new[] { 101, 102, 103, 104 }, items = new[] { 601002 }, ai = new VALBEZA.AIFactorInfo { hpHigher = hpHigher, hpLower = hpLower } } });
        for (int i = 0; i < 5; i++)
        {
            EngineHost.Frame();
        }
        return Main.scene.fightPVE;
    }

    static XmlDocument Xml(string name)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(GameRun.DataDir, name));
        return doc;
    }

    /// <summary>Lays out the board from 8 rows, row 7 first: a digit is the gem type, D a diamond (10).</summary>
    static void Board(SceneFightPVE fight, params string[] rows)
    {
        fight.gem.DeleteAllGem();
        for (int row = 0; row < 8; row++)
        {
            for (int col = 0; col < 8; col++)
            {
                char c = rows[7 - row][col];
                PVEGemItem.Create(col, row, c == 'D' ? (int)DWGemColor.GemType.DIAMOND : c - '0');
            }
        }
    }

    static void Energy(SceneFightPVE fight, PVEDef.Controller side, int red, int blue, int yellow, int green, int purple, int hp = -1)
    {
        PVEDef.PlayerData d = fight.data.GetPlayerData(side);
        d.redEnergy = red;
        d.blueEnergy = blue;
        d.yellowEnergy = yellow;
        d.greenEnergy = green;
        d.purpleEnergy = purple;
        d.hp = hp < 0 ? d.hp : hp;
        fight.data.SetPlayerData(d);
    }

    static bool HasLine(SceneFightPVE fight)
    {
        List<PVEDef.GemSimpleData> list = fight.gem.GetGemSimpleDataList();
        return Enumerable.Range(0, list.Count).Any(i => fight.ai.moveGemAi.IsNeighborClear(list, i, false));
    }

    static void Settled(SceneFightPVE fight)
    {
        Assert.Equal(64, fight.gem.GetGemList().Select(g => g.col * 8 + g.row).Distinct().Count());
        Assert.False(HasLine(fight));
    }

    /// <summary>Starts a battle of the stage through the server and waits for the player's first turn (the computer has moved).</summary>
    static SceneFightPVE Battle(GameRun run, int stageId)
    {
        EnterGame(run);
        Main.cmd.chapter.PlayerBattle(stageId);
        Assert.True(run.RunUntil(() => Main.scene.fightPVE != null && Main.scene.fightPVE.controller != null));
        Assert.Equal(NPC, Main.scene.fightPVE.player.GetCurrentPlayer());
        Assert.True(PlayerTurn(run));
        return Main.scene.fightPVE;
    }

    static bool PlayerTurn(GameRun run)
    {
        return run.RunUntil(() => Main.scene.fightPVE == null || Main.scene.fightPVE.player.GetCurrentPlayer() == PLAYER);
    }

    /// <summary>Taps two neighbours: a pair that makes a line, or (line false) two different gems that make none.</summary>
    static PVEDef.GemSimpleData[] Tap(GameRun run, SceneFightPVE fight, bool line)
    {
        List<PVEDef.GemSimpleData> list = fight.gem.GetGemSimpleDataList();
        PVEDef.GemSimpleData a = default, b = default;
        if (line)
        {
            Assert.True(fight.ai.moveGemAi.GetMove(list, out a, out b));
        }
        for (int i = 0; !line && a.type == b.type; i++)
        {
            int j = PVEAiTools.GetMapGem(list, list[i], PVEMoveGemAi.MoveDirection.RIGHT);
            if (j == -1)
            {
                continue;
            }
            List<PVEDef.GemSimpleData> swapped = new List<PVEDef.GemSimpleData>(list);
            PVEDef.GemSimpleData x = list[i], y = list[j];
            (x.type, y.type) = (y.type, x.type);
            swapped[i] = x;
            swapped[j] = y;
            if (!fight.ai.moveGemAi.IsNeighborClear(swapped, i, false) && !fight.ai.moveGemAi.IsNeighborClear(swapped, j, false))
            {
                (a, b) = (list[i], list[j]);
            }
        }
        Assert.True(run.Click("Gem" + a.col + a.row));
        Assert.True(run.Click("Gem" + b.col + b.row));
        return new[] { a, b };
    }

    [Fact]
    public void APveFightWonThroughThePlayersTapsReturnsToTheStagePageWithStarsAndTheNextStage()
    {
        using (GameRun run = GameRun.Start())
        {
            SceneFightPVE fight = Battle(run, 1001);
            PVEDef.PlayerData npc = fight.data.GetPlayerData(NPC);
            Assert.Equal(new[] { 101, 102, 103, 104, 4 }, npc.skillDataList.Select(s => s.ID));
            Assert.Equal(new[] { 1 }, fight.buff.GetBuffIdList(NPC));
            foreach (DefGem.GemStartData start in Main.config.gem.GetStartData(301))
            {
                Assert.NotNull(fight.gem.GetGem(start.col, start.row));
            }
            Assert.Contains("PVE NPC skill 4", run.Log);             // only the normal attack's group is castable without energy
            Assert.Contains("playerHp: 90/120", run.Show());
            Settled(fight);

            // A swap that makes no line goes back and the turn stays; a skill not paid for does nothing.
            PVEDef.GemSimpleData[] pair = Tap(run, fight, false);
            Assert.Equal(pair.Select(g => g.type), pair.Select(g => fight.gem.GetGem(g.col, g.row).type));
            Assert.True(run.Click("Skill1"));
            Assert.Equal(new[] { 2, 0 }, new[] { fight.player.round, (int)fight.player.GetCurrentPlayer() });
            // The normal attack harms the computer and passes the turn.
            Assert.True(run.Click("Skill4"));
            Assert.Equal(30, fight.data.GetPlayerData(NPC).hp);
            Assert.Equal(NPC, fight.player.GetCurrentPlayer());
            Assert.True(PlayerTurn(run));
            // A good swap clears, gives the player its energy and passes the turn; until the attack has cooled down, swaps go on.
            Tap(run, fight, true);
            PVEDef.PlayerData me = fight.data.GetPlayerData(PLAYER);
            Assert.True(me.redEnergy + me.blueEnergy + me.yellowEnergy + me.greenEnergy + me.purpleEnergy >= 3);
            Transform layer = GameObject.Find("EffectLayer").transform;
            Assert.Contains(Enumerable.Range(0, layer.childCount), i => layer.GetChild(i).name.StartsWith("GemDelete"));
            Assert.Equal(NPC, fight.player.GetCurrentPlayer());
            Assert.True(PlayerTurn(run));
            Assert.True(run.Click("Skill4"));
            Assert.Equal(PLAYER, fight.player.GetCurrentPlayer());
            Tap(run, fight, true);
            Assert.True(PlayerTurn(run));
            int hp = fight.data.GetPlayerData(PLAYER).hp;
            Assert.True(run.Click("Skill4"));
            Assert.Contains("PVE end, win: True", run.Log);

            // Back on the stage page: the stars fly in, then stage 2 shows, the task hint follows and PvP is open.
            Assert.True(run.RunUntil(() => Main.scene.ui != null && Main.scene.ui.pagePve.GetComponentsInChildren<EffectFly>().Length > 0));
            int stars = hp * 3 >= 240 ? 3 : 2;
            Assert.Equal(stars, Main.data.chapter.GetBattleData(1001).star);
            Assert.True(run.RunUntil(() => !Main.data.chapter.isFromPve, 3f));
            string show = run.Show();
            Assert.Contains("pagePve/labStageName: 2.虎牢关", show);
            Assert.Contains("topBar/LabStarInfo: " + stars + "/3", show);
            Assert.Equal(stars == 3, Main.scene.ui.topBar.starReward != null);     // the first reward wants 3 stars
            Assert.Contains("topBar/LabGold0: 1100", show);
            Assert.True(run.RunUntil(() => run.Show().Contains("taskInfo/sprIcon: task_" + stars), 2f));   // guide 2 wants 3 stars
            Assert.DoesNotContain("Exception", run.Log);
            Assert.True(run.Click("btnPvp"));
            Assert.True(run.RunUntil(() => Main.scene.fight != null));
        }
    }

    [Fact]
    public void APveFightLostShowsTheStageAgainWithoutStars()
    {
        using (GameRun run = GameRun.Start())
        {
            SceneFightPVE fight = Battle(run, 1001);
            // The debug panel: each input named after a stat sets it; text that is no number is skipped.
            UIBaseInfoTest panel = fight.ui.baseInfoTest;
            foreach (string[] input in new[] { new[] { "npcInfo", "InputBlood", "321" }, new[] { "npcInfo", "InputRedBlue", "7" },
                new[] { "playerInfo", "InputGreen", "x" }, new[] { "playerInfo", "InputBlood", "20" } })
            {
                GameObject go = new GameObject(input[1]);
                go.transform.parent = input[0] == "npcInfo" ? panel.npcInfo : panel.playerInfo;
                go.AddComponent<UIInput>().value = input[2];
            }
            Assert.True(run.Click("listenerConfirm"));
            string show = run.Show();
            Assert.Contains("npcHp: 321/60", show);
            Assert.Contains("npcEnergy: 7,7,", show);
            Assert.Contains("playerHp: 20/120", show);
            run.Run(0.1f);
            Assert.True(panel == null);
            // A reconnect during the fight keeps the fight.
            Main.monoTool.NetReconnect();
            Assert.True(run.RunUntilLog("PVE reconnect complete"));
            Assert.Same(fight, Main.scene.fightPVE);

            // Swaps until the computer's attack has cooled down and takes the last hp.
            for (int turn = 0; turn < 20 && !run.Log.Contains("PVE end"); turn++)
            {
                Tap(run, fight, true);
                Assert.True(PlayerTurn(run));
            }
            Assert.Contains("PVE end, win: False", run.Log);
            Assert.True(run.RunUntil(() => Main.scene.ui != null && !Main.data.chapter.isFromPve));
            Assert.Contains("pagePve/labStageName: 1.黄巾之乱", run.Show());
            Assert.False(Main.data.chapter.GetBattleData(1001).isFinish);
            Assert.Empty(Main.scene.ui.pagePve.GetComponentsInChildren<EffectFly>());
        }
    }

    [Fact]
    public void OnALaterTurnTheComputerCastsTheFirstCastableSkillOfItsGroupOnTheTargetRow()
    {
        using (GameRun run = GameRun.Start())
        {
            SceneFightPVE fight = Battle(run, 1002);
            Board(fight, "88888888", "88888888", "88888888", "88888888", "88888888", "88888888", "88888888", "88888888");
            Energy(fight, NPC, 0, 3, 0, 3, 0);
            run.Run(0.05f);
            List<int> ids = fight.gem.GetGemList().Select(g => g.ID).ToList();
            Assert.True(run.Click("Skill4"));
            Assert.True(PlayerTurn(run));
            // The normal attack is cooling down; group "0,1" = skills 101 (blue 3, ClearRow) then 102: 101 is cast on a row.
            Assert.Matches(@"PVE NPC skill 101 0,[0-7]\n", run.Log);
            Assert.Equal(3, fight.data.GetNpcSkillCd(101));
            int row = (int)fight.skill.GetSelectGemPos().y;
            Assert.Equal(8, ids.Count(id => fight.gem.GetGemList().All(g => g.ID != id)));
            Assert.All(fight.gem.GetGemList().Where(g => g.row < row), g => Assert.Contains(g.ID, ids));
            Settled(fight);
            // Its start effect and the row effect of effect 1, under EffectLayer.
            Transform layer = GameObject.Find("EffectLayer").transform;
            List<string> names = Enumerable.Range(0, layer.childCount).Select(i => layer.GetChild(i).name).ToList();
            Assert.Contains("eff_start_my(Clone)", names);
            Assert.Contains("eff_row(Clone)", names);
            run.Run(2f);
            Assert.Equal(0, layer.childCount);
        }
    }

    [Fact]
    public void AClearFallsRefillsAtTheTopLooksAgainAndPassesTheTurn()
    {
        SceneFightPVE fight = Scene();
        Board(fight, "88888888", "88888888", "88888888", "88888888", "18888888", "18888888", "08888888", "18888888");
        int eight = fight.gem.GetGem(0, 4).ID;
        fight.delete.Add(0, 1);
        fight.controller.Delete();
        // Red gem gone, the blues above fall onto the blue below and make a line, which goes too.
        PVEDef.PlayerData npc = fight.data.GetPlayerData(NPC);
        Assert.True(npc.redEnergy >= 1 && npc.blueEnergy >= 3);
        Assert.Equal(0, fight.gem.GetGemList().Single(g => g.ID == eight).row);
        Assert.Empty(fight.delete.GetDeleteDataList());
        Settled(fight);
        Assert.Equal(PLAYER, fight.player.GetCurrentPlayer());
        Assert.Equal(2, fight.player.round);
    }

    [Fact]
    public void ClearingTheZfCellsCountTimesCastsItsSkillForTheSideOnTurn()
    {
        SceneFightPVE fight = Scene(1001);                  // pm_401: 2 gems on (0,0) or (7,7) cast skill 1 (DelRow)
        Board(fight, "88888888", "88888888", "88888888", "88888888", "88888888", "88888888", "88888888", "88888888");
        fight.delete.Add(0, 0);
        fight.controller.Delete();
        Assert.Equal(new Vector2(-1, -1), fight.skill.GetSelectGemPos());
        List<int> below = fight.gem.GetGemList().Where(g => g.row < 7).Select(g => g.ID).ToList();
        List<int> top = fight.gem.GetGemList().Where(g => g.row == 7).Select(g => g.ID).ToList();
        fight.delete.Add(7, 7);
        fight.controller.Delete();
        Assert.All(top, id => Assert.DoesNotContain(fight.gem.GetGemList(), g => g.ID == id));
        Assert.All(below, id => Assert.Contains(fight.gem.GetGemList(), g => g.ID == id));
        Settled(fight);
    }

    [Fact]
    public void RefillsTakeTheFreeSpawnPointsInPriorityOrderAndGoOnFromTheLastOne()
    {
        SceneFightPVE fight = Scene(1001);
        Board(fight, "88888888", "88888888", "88888888", "88888888", "88888888", "88888888", "88888888", "88888888");
        fight.gem.GetGemList().RemoveAll(g => g.row == 7 && (g.col == 1 || g.col == 2));
        PVEBirth birth = new PVEBirth();
        birth.InitBirth();
        birth.Start();
        Assert.Equal(new[] { 1, 2, 1 }, Enumerable.Range(0, 3).Select(i => birth.Birth().GetData().x));
    }

    [Fact]
    public void SkillConditionsCheckCooldownThenEnergyThenTheBoardAndPickTheTarget()
    {
        SceneFightPVE fight = Scene();
        Board(fight, "22228888", "88888888", "88888888", "88888888", "88888888", "88888888", "88888888", "88888888");
        PVESkillEnableAi ai = fight.ai.skillAi;
        Energy(fight, NPC, 0, 0, 3, 0, 0);
        fight.ai.SetSkillGemPos(new Vector2(3, 3));
        Assert.False(ai.IsSkillEnable(103));                // IsGemCount(2,5): 4 yellow gems
        Assert.Equal(new Vector2(-1, -1), fight.ai.GetSkillGemPos());
        fight.gem.ChangeType(5, 7, 2);
        Assert.True(ai.IsSkillEnable(103));                 // GetRandomPos: a cell that holds a gem
        Vector2 pos = fight.ai.GetSkillGemPos();
        Assert.NotNull(fight.gem.GetGem((int)pos.x, (int)pos.y));
        Energy(fight, NPC, 0, 0, 2, 0, 0);
        Assert.False(ai.IsSkillEnable(103, false));
        Energy(fight, NPC, 0, 0, 3, 0, 0);
        fight.data.UseSkill(NPC, Main.config.skill.GetSkillData(103));
        Assert.Equal(0, fight.data.GetPlayerData(NPC).yellowEnergy);
        Energy(fight, NPC, 0, 0, 3, 0, 0);
        Assert.False(ai.IsSkillEnable(103, false));         // cooling down
        // The normal attack is not in the skill bar: no cooldown, no cost, a random gem as its target.
        Assert.True(ai.IsSkillEnable(4));
        Assert.NotEqual(-1f, fight.ai.GetSkillGemPos().x);
        Energy(fight, NPC, 0, 3, 0, 0, 0);
        Assert.True(ai.IsSkillEnable(101));                 // IsMagicCount(1,3), then ClearRow: (0, row)
        Assert.Equal(0f, fight.ai.GetSkillGemPos().x);
    }

    [Fact]
    public void TheSkillGroupFollowsTheComputersHpAndGoesInOrder()
    {
        SceneFightPVE fight = Scene(1002, "0,9,1", "2,3");     // index 9 is past the computer's skills: logged and skipped
        Board(fight, "22222888", "88888888", "88888888", "88888888", "88888888", "88888888", "88888888", "88888888");
        PVETargetMagicAi target = new PVETargetMagicAi();
        Energy(fight, NPC, 3, 3, 3, 0, 3);
        Assert.False(target.IsHighTarget(new PVETargetMagicAi.TargetMagicValue { greenCount = 1 }));
        Energy(fight, NPC, 0, 3, 3, 3, 3, 399);
        Assert.True(target.IsHighTarget(new PVETargetMagicAi.TargetMagicValue { greenCount = 1, blueCount = 3 }));
        Assert.Equal(103, fight.ai.GetSkillId());           // below half of 800: hpLower
        Assert.Equal(104, fight.ai.GetSkillId());
        Energy(fight, NPC, 0, 3, 3, 3, 3, 400);
        Assert.Equal(101, fight.ai.GetSkillId());           // the group is used up: a new one, by hp
        Energy(fight, NPC, 0, 0, 0, 0, 0);
        Assert.Equal(0, fight.ai.GetSkillId());             // 102 can't be cast: the group is dropped
        Assert.Equal(0, fight.ai.GetSkillId());             // and no group can be cast
    }

    [Fact]
    public void MoveGemAiFindsLinesFallsAndSwaps()
    {
        SceneFightPVE fight = Scene();
        PVEMoveGemAi ai = fight.ai.moveGemAi;
        Board(fight, "88888888", "88888888", "88888888", "88888888", "88888888", "1D188888", "88888888", "11311811");
        List<PVEDef.GemSimpleData> list = PVEAiTools.GetOrderGemList();
        int at = PVEAiTools.GetGemIndexByPos(list, 2, 0);
        Assert.False(ai.IsNeighborClear(list, at, false));
        PVEDef.GemSimpleData gem = list[at];
        gem.type = 1;
        list[at] = gem;
        Assert.True(ai.IsNeighborClear(list, at, true));   // 1 1 X 1 1: both sides count
        Assert.True(ai.IsNeighborClear(list, PVEAiTools.GetGemIndexByPos(list, 1, 2), false));  // 1 D 1
        gem.state = 1;
        list[at] = gem;
        Assert.False(ai.IsNeighborClear(list, at - 1, false)); // a gem not NORMAL breaks the line
        Assert.Equal(new Vector2(2, 0), fight.ai.skillAi.AlterTypeClearMore(new List<int> { 1 }));

        // Taking (1,1) out drops column 1: the diamond leaves the 1 D 1 row, and no line of four appears.
        list = PVEAiTools.GetOrderGemList();
        PVEDef.GemSimpleData removed = list[PVEAiTools.GetGemIndexByPos(list, 1, 1)];
        list.Remove(removed);
        ai.ArrangeGem(list, removed);
        Assert.Equal(-1, PVEAiTools.GetGemIndexByPos(list, 1, 7));
        Assert.Equal((int)DWGemColor.GemType.DIAMOND, list[PVEAiTools.GetGemIndexByPos(list, 1, 1)].type);
        Assert.Equal(8, list[PVEAiTools.GetGemIndexByPos(list, 0, 1)].type);
        Assert.Equal(new Vector2(-1, -1), ai.GetProduceMoreClearPos(list));
        Assert.True(ai.IsContainGemByPos(list, new Vector2(0, 7)));
        Assert.False(ai.IsContainGemByPos(list, new Vector2(1, 7)));

        // Clearing (2,0) lets the 1 above fall into 1 1 _ 1 1.
        Board(fight, "88888888", "88888888", "88888888", "88888888", "88888888", "88888888", "88188888", "11811888");
        Assert.Equal(new Vector2(2, 0), fight.ai.skillAi.ClearMore(null));
        Assert.Equal(new Vector2(2, 0), fight.ai.skillAi.ClearThreeByType(new List<int> { 1 }));
        Assert.Equal(new Vector2(-1, -1), fight.ai.skillAi.ClearThreeByType(new List<int> { 2 }));
        Assert.True(fight.ai.MoveGem());                     // first pair: (1,0) with (2,0)
        Assert.Equal(new[] { 8, 1 }, new[] { fight.gem.GetGem(1, 0).type, fight.gem.GetGem(2, 0).type });
    }

    [Fact]
    public void APvpMatchFoundByTheServerDuringAPveFightOpensTheFightSceneAndItsNetWarning()
    {
        using (GameRun run = GameRun.Start())
        {
            EnterGame(run);
            // Matched while in a PvE fight: the fight's invite dialog is blocked, the map's gem table loads, the fight scene opens.
            Main.cmd.chapter.PlayerBattle(1002);
            Assert.True(run.RunUntil(() => Main.scene.fightPVE != null));
            int from = run.Log.Length;
            Main.cmd.pvp.PvPMatch();
            Assert.True(run.RunUntil(() => Main.scene.fight != null));
            Assert.Null(Main.scene.fightPVE);
            Assert.DoesNotContain("Exception", run.Log.Substring(from));
            Assert.Contains("/xml/301.xml", run.Log.Substring(from));
            Assert.True(Main.data.readyFight.IsPVP());
            Assert.Null(Main.data.readyFight.GetMonsterData().equipArray);     // nothing of the PvE boss is kept
            Assert.Same(Main.scene.fight, Main.scene.currentScene);
            string show = run.Show();
            Assert.Contains("enemyName: 张角", show);
            Assert.Contains("enemyHp: 60", show);
            Assert.Contains("selfHp: 120", show);
            Assert.Contains("first: " + Main.data.character.name, show);

            // An unanswered heartbeat shows the warning; the reconnect's next heartbeat closes it.
            FightHead head = Main.scene.fight.ui.head;
            Main.cmd.login.HBState = true;
            Main.monoTool.HBEexcuteTest();
            Assert.True(head.netWarning.activeSelf);
            Assert.True(run.RunUntil(() => !head.netWarning.activeSelf));
        }
    }
}

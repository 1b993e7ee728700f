/*
 * Tests that config tables are downloaded, saved and parsed on a first start, read back from the
 * saved copies on a restart, and fetched in turn when a stage needs tables not yet loaded. Both
 * tests check the order of events by searching the captured log with InOrder.
 */
using System.IO;
using Xunit;

public class LoadingTests
{
    /// <summary>Logs in through the SDK unless the saved login does it by itself, then waits for the UI scene.</summary>
    internal static void EnterGame(GameRun run)
    {
        // If the login scene is still up after 2 s, the saved login did not log in by itself, so
        // the SDK callback is sent to log in.
        Assert.True(run.RunUntil(() => Main.guide.isConnect));
        if (!run.RunUntil(() => Main.scene.login == null, 2f))
        {
            run.Send("Main", "sdkLoginCallback", "config");
        }
        Assert.True(run.RunUntil(() => Main.scene.ui != null, 40f));
    }

    /// <summary>Asserts that the texts come in this order in the log from the given place on.</summary>
    static int InOrder(string log, int at, params string[] texts)
    {
        foreach (string text in texts)
        {
            // Each search starts one past the previous hit, so a repeated text must appear twice.
            // For log "abab" and texts "b", "b", the hits are at 1 and 3 and the result is 4.
            int i = log.IndexOf(text, at);
            Assert.True(i >= 0, text);
            at = i + 1;
        }
        return at;
    }

    [Fact]
    public void FirstStartDownloadsSavesAndParsesEveryTableAndNextStartReadsTheSavedCopies()
    {
        using (GameRun run = GameRun.Start())
        {
            EnterGame(run);
            string log = run.Log;
            LoadingConfig loading = new LoadingConfig();
            loading.Init();
            int at = InOrder(log, 0, "配置表加载 0%", "Load From Net");
            foreach (DefLoading.LoadingRes res in loading.GetLoadingList())
            {
                at = InOrder(log, at, "http 200 /xml/" + res.fileName + "?v=");
                Assert.True(File.Exists(Path.Combine(run.dataFolder, "XMLConfig", res.fileName)));
            }
            InOrder(log, at, "配置表加载 100%");
            Assert.Contains("配置表加载 5%", log);
            Assert.Equal("确定", Main.config.language.GetInfoByIndex(30137));

            run.Restart();
            EnterGame(run);
            // Keeps only what the second start logged, since Restart does not clear the earlier
            // log.
            string next = run.Log.Substring(log.Length);
            InOrder(next, 0, "Load From Local", "配置表加载 100%");
            Assert.DoesNotContain("/xml/skill.xml", next);
            Assert.Equal(50, Main.config.global.powerGold);
        }
    }

    [Fact]
    public void EnteringAStageLoadsItsMissingTablesInTurnAndOpensThePveScene()
    {
        using (GameRun run = GameRun.Start())
        {
            EnterGame(run);
            DefChapter.BattleData stage = Main.config.chapter.GetBattleData(1001);
            // Log length taken before the stage starts, so only the stage's own downloads are
            // searched.
            int from = run.Log.Length;
            Main.cmd.chapter.PlayerBattle(stage.ID);
            Assert.True(run.RunUntil(() => Main.scene.fightPVE != null));
            // The two play-model tables are read by index, so stage 1001 must list at least two of
            // them.
            InOrder(run.Log, from, "http 200 /xml/" + stage.gemStart + ".xml", "http 200 /xml/" + stage.path + ".xml",
                "http 200 /xml/pm_" + stage.playModelIDList[0] + ".xml", "http 200 /xml/pm_" + stage.playModelIDList[1] + ".xml");
            Assert.NotEmpty(Main.data.readyFight.GetGemStartData());
            Assert.NotEmpty(Main.data.readyFight.GetBattleBirthData());
            Assert.True(Main.config.playModel.IsHaveData(stage.playModelIDList[1], 2));
        }
    }
}

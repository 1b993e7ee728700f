/*
 * Tests the login paths, the version check, the heartbeat and chapter data. Most tests drive the
 * whole player through GameRun, wait on log lines and read dialog text with Show. RawClient opens
 * a second connection to the game server to create an account ahead of time or to ask which
 * account a session belongs to. Because the log spans restarts, the count of a line tells later
 * starts from earlier ones.
 */
using System;
using System.Net.Sockets;
using NetLib;
using ProtocolClient;
using UnityEngine;
using VALBEZA;
using Xunit;

public class NetworkTests
{
    [Fact]
    public void VersionCheckOpensLoginChoicesOrUpdatePanel()
    {
        using (GameRun run = GameRun.Start())
        {
            // The first run keeps the server's version. The second changes it before running any
            // more frames and expects the update panel in place of the quick-login button.
            Assert.True(run.RunUntilLog("效验 : True"));
            Assert.True(Main.scene.login.btn_quickLogin.activeSelf);
        }
        using (GameRun run = GameRun.Start())
        {
            run.game.Version = "V1.0.0.0";
            Assert.True(run.RunUntilLog("效验 : False"));
            Assert.True(Main.scene.login.ObjVerUpdate.activeSelf);
            Assert.False(Main.scene.login.btn_quickLogin.activeSelf);
        }
    }

    [Fact]
    public void RegisterChecksInputsThenRegistersAndLogsIn()
    {
        using (GameRun run = GameRun.Start())
        {
            // Fields are filled one at a time so each click meets one new problem: an empty
            // account, an empty password, then two different passwords. Only after that does the
            // matching pair register.
            UIInput[] inputs = _loginScene(run, true);
            _confirm(run, "btnConfirmRegister");
            Assert.Contains("账号不可为空", run.Show());
            inputs[0].value = "alice";
            _confirm(run, "btnConfirmRegister");
            Assert.Contains("密码不可为空", run.Show());
            inputs[1].value = "pw1";
            inputs[2].value = "pw2";
            _confirm(run, "btnConfirmRegister");
            Assert.Contains("两次密码输入不一致", run.Show());
            inputs[2].value = "pw1";
            _confirm(run, "btnConfirmRegister");
            Assert.True(_logged(run, "登陆成功 !", 1));
            Assert.Equal("alice", PlayerPrefs.GetString("ACCOUNT"));
        }
    }

    [Fact]
    public void LoginRefusesWrongPasswordThenSavesAccountForNextStart()
    {
        using (GameRun run = GameRun.Start())
        {
            // The account is registered over a raw connection, so the UI only has to log in; the
            // connection closes before the player uses the form.
            using (RawClient c = new RawClient(run.gamePort))
            {
                c.Call(CmdId.REGISTER, new CS_Login { account = "bob", password = "secret" });
            }
            UIInput[] inputs = _loginScene(run, false);
            _confirm(run, "btnConfirmLogin");
            Assert.Contains("账号不可为空", run.Show());
            inputs[0].value = "bob";
            inputs[1].value = "wrong";
            _confirm(run, "btnConfirmLogin");
            Assert.True(run.RunUntil(() => run.Show().Contains("账号或密码错误")));
            Assert.Null(Main.scene.loading);
            inputs[1].value = "secret";
            _confirm(run, "btnConfirmLogin");
            Assert.True(_logged(run, "登陆成功 !", 1));
            int id = Main.data.account.accountID;

            // The restart logs in again from the saved account without touching the form, so the
            // success line must now appear twice and lead to the same account id.
            run.Restart();
            Assert.True(run.RunUntilLog("使用本地保存的账户信息登陆,账号:bob"));
            Assert.True(_logged(run, "登陆成功 !", 2));
            Assert.Equal(id, Main.data.account.accountID);
        }
    }

    [Fact]
    public void QuickLoginMakesGuestAccountUsedOnNextStart()
    {
        using (GameRun run = GameRun.Start())
        {
            Assert.True(run.RunUntilLog("效验 : True"));
            Assert.Null(run.Send("Login", "_objClick", "btn_quicklogin"));
            Assert.True(_logged(run, "快速登陆成功 !", 1));
            string guest = Main.data.account.macAddress;
            int id = Main.data.account.accountID;
            Assert.StartsWith("guest", guest);

            run.Restart();
            Assert.True(_logged(run, "快速登陆成功 !", 2));
            Assert.Equal(id, Main.data.account.accountID);
        }
    }

    [Fact]
    public void SdkLoginAsksAgainOnEmptyAnswerLogsInAndLogsOutAndNextStartShowsChoices()
    {
        using (GameRun run = GameRun.Start())
        {
            Assert.True(run.RunUntilLog("效验 : True"));
            // An empty SDK answer must not log in; the client logs sdkLogin2 instead, and only the
            // second answer, which carries a user id, logs in.
            Assert.Null(run.Send("Main", "sdkLoginCallback", ""));
            Assert.Contains("sdkLogin2", run.Log);
            Assert.Null(run.Send("Main", "sdkLoginCallback", "uc-user-7"));
            Assert.True(_logged(run, "登陆成功 !", 1));
            int id = Main.data.account.accountID;
            // Logging out brings the version check back, hence a second 效验 : True. Logging in
            // again with the same user id must reach the same account.
            Assert.Null(run.Send("Main", "sdkLogoutCallback", null));
            Assert.True(run.RunUntil(() => _count(run.Log, "效验 : True") == 2));
            Assert.Null(run.Send("Main", "sdkLoginCallback", "uc-user-7"));
            Assert.True(_logged(run, "登陆成功 !", 2));
            Assert.Equal(id, Main.data.account.accountID);

            run.Restart();
            Assert.True(run.RunUntil(() => _count(run.Log, "效验 : True") == 3));
            Assert.True(Main.scene.login.btn_quickLogin.activeSelf);
        }
    }

    [Fact]
    public void WeChatLoginLinksAnotherWeChatAndLogoutClearsTokens()
    {
        using (GameRun run = GameRun.Start())
        {
            Assert.True(run.RunUntilLog("效验 : True"));
            Assert.Null(run.Send("Main", "WXLoginCallback", "c1"));
            Assert.True(run.RunUntil(() => Main.scene.ui != null, 30f));
            int id = Main.data.account.accountID;
            // c2 is linked to the account logged in with c1, so after logging out, logging in with
            // c2 alone must reach the same account id.
            Assert.Null(run.Send("Main", "WXLinkCallback", "c2"));
            run.Run(1f);
            Assert.Null(run.Send("Main", "WXLogout", null));
            Assert.Equal(string.Empty, PlayerPrefs.GetString("access_token"));
            Assert.True(run.RunUntil(() => _count(run.Log, "没有保存账户信息 !") == 2));
            Assert.Null(run.Send("Main", "WXLoginCallback", "c2"));
            Assert.True(_logged(run, "登陆成功 !", 2));
            Assert.Equal(id, Main.data.account.accountID);
        }
    }

    [Fact]
    public void FacebookLoginAfterCancelThenBindAnotherUser()
    {
        // Under zh-TW the btn_wxlogin click goes through the FB login, whose user comes from
        // FB_USER_ID. With the variable unset the login is cancelled; set to fb-1, it logs in.
        using (GameRun run = GameRun.Start(0, "zh-TW"))
        {
            try
            {
                Assert.True(run.RunUntilLog("效验 : True"));
                Assert.Null(run.Send("Login", "_objClick", "btn_wxlogin"));
                run.Run(0.5f);
                Assert.Contains("User cancelled login", run.Log);
                Assert.NotNull(Main.scene.login);
                Environment.SetEnvironmentVariable("FB_USER_ID", "fb-1");
                Assert.Null(run.Send("Login", "_objClick", "btn_wxlogin"));
                Assert.True(run.RunUntil(() => Main.scene.ui != null, 30f));
                int id = Main.data.account.accountID;
                Environment.SetEnvironmentVariable("FB_USER_ID", "fb-2");
                // BindWithFB ties fb-2 to the logged-in account. A raw LOGIN with session fb-2 on
                // the SDKChannel.Facebook channel must then answer with the same accountId.
                Assert.Null(run.Send("Main", "BindWithFB", null));
                run.Run(0.5f);
                using (RawClient c = new RawClient(run.gamePort))
                {
                    byte[] reply = c.Call(CmdId.LOGIN, new CS_Login { channel = (int)DefLogin.SDKChannel.Facebook, session = "fb-2" });
                    Assert.Equal(id, NetSocket.Read<SC_Login>(reply).accountId);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("FB_USER_ID", null);
            }
        }
    }

    [Fact]
    public void HeartbeatEveryEightSecondsReconnectsAfterServerIsBack()
    {
        using (GameRun run = GameRun.Start())
        {
            Assert.True(run.RunUntilLog("效验 : True"));
            Assert.Null(run.Send("Main", "sdkLoginCallback", "uc-hb"));
            Assert.True(run.RunUntil(() => Main.scene.ui != null, 30f));
            Assert.True(Main.monoTool.IsInvoking("HBEexcuteTest"));
            // cmdCount is read before 8.5 s of game time, which covers one eight-second heartbeat
            // period; the test asks for at least two new commands.
            int count = Main.data.cmdCount;
            run.Run(8.5f);
            Assert.True(Main.data.cmdCount >= count + 2);
            Assert.False(Main.cmd.login.HBState);

            // With the game server down, the player must show Tips[0][0] and stop invoking
            // HBEexcuteTest. Once the server is back, ConfirmBtn must bring the heartbeat back and
            // remove the tip.
            run.game.Stop();
            Assert.True(run.RunUntil(() => run.Show().Contains(ChineseConfig.Tips[0][0])));
            Assert.False(Main.monoTool.IsInvoking("HBEexcuteTest"));
            run.game.Start();
            Assert.True(run.Click("ConfirmBtn"));
            Assert.True(run.RunUntil(() => Main.monoTool.IsInvoking("HBEexcuteTest")));
            Assert.DoesNotContain(ChineseConfig.Tips[0][0], run.Show());
        }
    }

    [Fact]
    public void ChapterCountsStarsAndUnlocksSkillCarryAfterItsStage()
    {
        // The chapter gets plain data: stage 1001 finished with 3 stars, stage 1002 not finished,
        // a 12-star reward not taken and a 3-star reward taken.
        DataChapter chapter = new DataChapter();
        StageInfo[] stages = { new StageInfo { id = 1001, star = 3, isFinish = true }, new StageInfo { id = 1002 } };
        RewardStar[] rewards = { new RewardStar { starCount = 12 }, new RewardStar { starCount = 3, isGet = true } };
        chapter.SetData(stages, 1002, 1002, rewards);
        // Expected results: stars total 3 + 0 = 3, the next reward from 3 stars is the 12-star
        // one, 1002 is the stage not passed, 1003 is not in the chapter, and skill carry opens at
        // 1002 but not 1001.
        Assert.Equal(3, chapter.GetBattleStarCount());
        Assert.Equal(12, chapter.GetNextRewardInfo(3).starCount);
        Assert.Equal(1002, chapter.GetNotPassStageId());
        Assert.False(chapter.AllBattleContainId(1003));
        Assert.False(chapter.GetBattleData(1003).isFinish);
        Assert.False(chapter.IsSkillCarryUnlock(1001));
        Assert.True(chapter.IsSkillCarryUnlock(1002));

        // Finishing 1002 with 3 stars and taking the 12-star reward gives 3 + 3 = 6 stars, 0 as
        // the unpassed stage, no next reward, and skill carry open for 1001 too.
        stages[1].isFinish = true;
        stages[1].star = 3;
        rewards[0].isGet = true;
        chapter.SetData(stages, 1002, 1002, rewards);
        Assert.True(chapter.IsSkillCarryUnlock(1001));
        Assert.Equal(0, chapter.GetNotPassStageId());
        Assert.Null(chapter.GetNextRewardInfo(6));
        Assert.Equal(6, chapter.GetBattleStarCount());
    }

    private static int _count(string text, string part)
    {
        // Splitting on the whole string gives one piece more than the number of non-overlapping
        // hits. "xAyAz" split on "A" gives 3 pieces, so 2; text without the part gives 1 piece, so
        // 0.
        return text.Split(part).Length - 1;
    }

    /// <summary>
    /// Runs until the log holds the line for the given time (the scenes after it may pass quickly).
    /// </summary>
    private static bool _logged(GameRun run, string line, int times)
    {
        // The count uses >= because later frames may log the line again, and it includes lines
        // from earlier starts, since the log spans restarts.
        return run.RunUntil(() => _count(run.Log, line) >= times);
    }

    /// <summary>
    /// Waits for the login choices and returns the scene's input fields (3 for registering, 2 for logging in).
    /// </summary>
    private static UIInput[] _loginScene(GameRun run, bool register)
    {
        Assert.True(run.RunUntilLog("效验 : True"));
        return register ? Main.scene.login.regInputArea : Main.scene.login.loginInputArea;
    }

    private static void _confirm(GameRun run, string button)
    {
        Assert.Null(run.Send("Login", "_objClick", button));
        run.Run(0.3f);
    }

    /// <summary>
    /// A second client speaking the game's protocol straight to the server.
    /// </summary>
    private sealed class RawClient : IDisposable
    {
        private readonly TcpClient client;

        public RawClient(int port)
        {
            client = new TcpClient("127.0.0.1", port);
        }

        /// <summary>Sends a request and returns the first answer to it (its own command or ERROR).</summary>
        public byte[] Call(int cmd, object msg)
        {
            // Frames with any other command are read and dropped. The loop only ends on a frame
            // for cmd or for ERROR, and the caller decodes that whole frame.
            byte[] data = NetSocket.Pack(cmd, msg);
            client.GetStream().Write(data, 0, data.Length);
            while (true)
            {
                byte[] frame = NetSocket.ReadFrame(client.GetStream());
                int got = NetSocket.GetCmd(frame);
                if (got == cmd || got == CmdId.ERROR)
                {
                    return frame;
                }
            }
        }

        public void Dispose()
        {
            client.Close();
        }
    }
}

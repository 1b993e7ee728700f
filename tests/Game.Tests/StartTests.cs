/*
 * Tests the opening of the game before login: the portal request, the version label and looping
 * music, and the tip shown when the portal answers with status 2 or cannot be reached. It also
 * checks the order of resource downloads and XmlManager's log output for a small XML file.
 */
using System;
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartAsksPortalShowsVersionAndPlaysMusic()
    {
        using (GameRun run = GameRun.Start())
        {
            Assert.True(run.RunUntilLog("http 200 /login?p=com.online.tdsg.ad1"));
            Assert.Contains("lbl_ver: V1.1.5.2", run.Show());
            UnityEngine.AudioSource music = Main.monoTool.GetComponents<UnityEngine.AudioSource>()[1];
            Assert.True(music.isPlaying && music.loop && music.clip.name == "ui");
        }
    }

    [Fact]
    public void MaintenanceStatusOrNoPortalShowsTipAndLoadsNothing()
    {
        using (GameRun run = GameRun.Start(2))
        {
            // Status 2 is passed to HttpStub and must bring ServerTips[0][2]; one more second
            // shows that resources.xml is still not fetched. Stopping the HTTP server before the
            // restart leaves no portal, which must give Tips[0][0] with no exception in the log.
            Assert.True(run.RunUntil(() => run.Show().Contains(ChineseConfig.ServerTips[0][2])));
            run.Run(1f);
            Assert.DoesNotContain("/xml/resources.xml", run.Log);
            run.http.Stop();
            run.Restart();
            Assert.True(run.RunUntil(() => run.Show().Contains(ChineseConfig.Tips[0][0])));
            Assert.DoesNotContain("Exception", run.Log);
        }
    }

    [Fact]
    public void ResourcesDownloadWithProgressThenBackgroundAndConnect()
    {
        using (GameRun run = GameRun.Start())
        {
            Assert.True(run.RunUntilLog("链接成功 !"));
            string log = run.Log;
            // Downloads are counted out of 3. The ui file's first line must come before the effect
            // file's last line, and that line must come before 开始链接......
            int last = log.IndexOf("资源下载 res/effect.unity3d 3/3");
            Assert.True(log.IndexOf("资源下载 res/ui.unity3d 1/3") < last);
            Assert.True(last < log.IndexOf("开始链接......"));
            Assert.Contains("TexBg: denglujiemian", run.Show());
        }
    }

    [Fact]
    public void XmlManagerLogsEachTitleAndValue()
    {
        string dir = Path.Combine(Path.GetTempPath(), "res-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "list.xml"), "<root><node><title>A</title><list><value>1</value><value>2</value></list></node></root>");
        // Read("list") is expected to find list.xml in the folder named by UNITY_RESOURCES.
        // Console is restored in finally, before the assert, so a failure still reports to the
        // real console.
        Environment.SetEnvironmentVariable("UNITY_RESOURCES", dir);
        StringWriter log = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(log);
        try
        {
            new XmlManager().Read("list");
        }
        finally
        {
            Console.SetOut(old);
            Directory.Delete(dir, true);
        }
        Assert.Equal(new[] { "node titel : A", "node name : 1", "node name : 2" }, log.ToString().Trim().Split(Environment.NewLine));
    }
}

/*
 * Starts one game session for a test. It picks two free loopback ports, captures Console output in
 * a log, and points the game at those ports and a fresh temp data folder through environment
 * variables. It then starts both servers, creates the Main root and runs its first frame. Tests
 * advance frames with Run or RunUntil and read the Log; Restart reuses the servers, folder and
 * log, so a second start sees what the first one saved. Tests run one at a time because the
 * console, environment variables, culture and the static Main state belong to the whole process.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the game as a user starts it: the stand-in servers on free loopback ports, then the player's
/// object Main with the component Main; the Debug lines are captured.
/// </summary>
public sealed class GameRun : IDisposable
{
    public static readonly string DataDir = FindDataDir();
    public readonly HttpStub http;
    public readonly GameServer game;
    public readonly int httpPort, gamePort;
    /// <summary>
    /// A new folder name for each run, so nothing saved by another test carries over.
    /// </summary>
    public readonly string dataFolder = Path.Combine(Path.GetTempPath(), "unity-data-" + Guid.NewGuid().ToString("N"));
    private readonly StringWriter log = new StringWriter();
    private readonly TextWriter logWriter, oldOut = Console.Out;
    private readonly string culture;

    private GameRun(int status, string culture)
    {
        this.culture = culture;
        httpPort = FreePort();
        gamePort = FreePort();
        // Console.SetOut is called before either server starts, so anything they write to the
        // console is captured too.
        logWriter = TextWriter.Synchronized(log);
        Console.SetOut(logWriter);
        Environment.SetEnvironmentVariable("UNITY_HOSTS", "login.example:8080=127.0.0.1:" + httpPort + ",api.weixin.qq.com=127.0.0.1:" + httpPort);
        Environment.SetEnvironmentVariable("UNITY_DATA", dataFolder);
        game = new GameServer(gamePort, DataDir);
        game.Start();
        http = new HttpStub(httpPort, gamePort, DataDir, status);
        http.Start();
        Restart();
    }

    /// <summary>Starts the servers and the player; culture picks the game's language (zh-CN simplified, zh-TW traditional).</summary>
    public static GameRun Start(int status = 0, string culture = "zh-CN")
    {
        return new GameRun(status, culture);
    }

    /// <summary>Another start of the player on the same data folder and servers.</summary>
    public void Restart()
    {
        // Set on every start, not only in the constructor, so a restart runs under the same
        // culture even if a test changed it in between.
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        EngineHost.Reset();
        EngineHost.CreateRoot("Main").AddComponent<Main>();
        EngineHost.Frame();
    }

    public string Log
    {
        // TextWriter.Synchronized locks on the returned writer for each write, so locking
        // logWriter keeps a write from landing mid-read. The log is never cleared, so after
        // Restart it still holds the earlier starts.
        get { lock (logWriter) { return log.ToString(); } }
    }

    public void Run(float seconds)
    {
        EngineHost.Run(seconds);
    }

    /// <summary>Runs frames until the condition holds or the time is up.</summary>
    public bool RunUntil(Func<bool> condition, float timeoutSeconds = 20f)
    {
        // The timeout is wall-clock time, while each step advances 0.1 s of game time. The
        // condition is checked before the first step, so a condition that is already true returns
        // at once without running a frame.
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.Elapsed.TotalSeconds > timeoutSeconds)
            {
                return false;
            }
            EngineHost.Run(0.1f);
        }
        return true;
    }

    public bool RunUntilLog(string text, float timeoutSeconds = 20f)
    {
        return RunUntil(() => Log.Contains(text), timeoutSeconds);
    }

    public string Show()
    {
        return EngineHost.Show();
    }

    public string Send(string objectName, string method, string arg = null)
    {
        return EngineHost.Send(objectName, method, arg);
    }

    public bool Click(string name)
    {
        return EngineHost.Click(name);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        game.Stop();
        http.Stop();
        Console.SetOut(oldOut);
        if (Directory.Exists(dataFolder))
        {
            Directory.Delete(dataFolder, true);
        }
    }

    private static int FreePort()
    {
        // Port 0 lets the system pick a free port; the listener is stopped at once so a server can
        // bind that port.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    private static string FindDataDir()
    {
        // Walks up from the test binaries' folder: from .../bin/Debug it tries
        // .../bin/Debug/data/xml, then .../bin/data/xml, and so on up to the root, throwing if
        // none exists.
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            string path = Path.Combine(d.FullName, "data", "xml");
            if (Directory.Exists(path))
            {
                return path;
            }
        }
        throw new DirectoryNotFoundException("data/xml");
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the example's scene on a fresh PlayerPrefs file, with the tutorial ended, and the
// game-server stand-in on a free port.
public abstract class GameTest : IDisposable
{
    protected const string TutoEnded = "{\"EndTuto\":1}";
    protected static readonly GameServer Server = StartServer();
    protected readonly string Prefs = Path.GetTempFileName();

    static GameServer StartServer()
    {
        GameServer server = new GameServer();
        server.Start();
        return server;
    }

    protected GameTest()
    {
        File.WriteAllText(Prefs, TutoEnded);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.version = "1.0.0";
        Server.AppVersion = "1.0.0";
        Server.TokenSeconds = 3600;
        Server.RegisterClosed = false;
        Server.Page = null;
        Facebook.Unity.FB.User = null;
        UnityEngine.Monetization.Monetization.result = UnityEngine.Monetization.ShowResult.Finished;
    }

    protected static T Get<T>(string name) { return GameScene.Get<T>(name); }

    // Loads the scene as a new start of the game; prefs holds what an earlier run kept.
    protected void Start(string adsGameId = "1234567")
    {
        Host.Clear();
        PlayerPrefs.path = Prefs;
        GameScene.Build(Server.Uri, adsGameId);
        Host.Load();
        Frames(1);
    }

    protected void Quit()
    {
        Host.Quit();
        Host.Clear();
    }

    protected static void Frames(int count, float step = 0.1f)
    {
        for (int i = 0; i < count; i++) GameScene.Frame(step);
    }

    // Runs frames until the condition holds, waiting for the server between them.
    protected static void Until(Func<bool> condition)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out");
            GameScene.Frame(0.1f);
            Thread.Sleep(5);
        }
    }

    // Waits for the start-up: server check, registration and the title.
    protected void Play()
    {
        Start();
        Until(() => GameManager.Instance.GameStatu == GameStatu.Finish && ApiManager.Instance.accessToken != "" && !Get<ApiManager>("ApiManager").Loading.activeSelf);
    }

    public void Dispose()
    {
        Assert.Empty(Host.Exceptions);
        Host.Clear();
        File.Delete(Prefs);
    }
}

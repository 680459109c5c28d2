using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServerTests : GameTest
{
    static ApiManager Api { get { return ApiManager.Instance; } }

    /// <summary>
    /// Turns a callback call into a blocking one. If the callback never fires, or passes null,
    /// Until fails after 10 s.
    /// </summary>
    static Response Call(Action<UnityEngine.Events.UnityAction<Response>> call)
    {
        Response answer = null;
        call(r => answer = r);
        Until(() => answer != null);
        return answer;
    }

    static string ChangeName(string name)
    {
        // The name is read from the input field, so it has to be set before ChangeName is asked.
        Get<InputField>("NameInput").text = name;
        Api.ChangeName();
        return name;
    }

    [Fact]
    public void StartUpRegistersANewPlayerAndReadsAKnownOne()
    {
        Play();
        // Registration saves both tokens in prefs.
        Assert.Equal(Api.accessToken, PlayerPrefs.GetString("access_token"));
        Assert.NotEqual("", PlayerPrefs.GetString("refresh_token"));
        Assert.False(Get<Image>("LoadingImage").enabled);
        string name = ChangeName("Ann" + Guid.NewGuid().ToString("N").Substring(0, 8));
        Until(() => Api.Name == name);
        Quit();

        // A stale saved name shows first, which proves start-up reads prefs before the server
        // answers. The server's name then replaces it.
        PlayerPrefs.SetString("Name", "stale");
        PlayerPrefs.Save();
        Start();
        Assert.Equal("stale", Get<Text>("PlayerName").text);
        Until(() => Get<Text>("PlayerName").text == name);
    }

    [Fact]
    public void AnOlderAppOpensTheUpdatePanelAndNoNetworkStartsAtOnce()
    {
        // When the server reports a newer version than the app's 1.0.0, the update panel opens and
        // the game stops at GameOver without registering.
        Server.AppVersion = "1.0.1";
        Start();
        Until(() => Get<Panel>("UpdatePanel").IsOpen());
        Assert.Equal(GameStatu.GameOver, GameManager.Instance.GameStatu);
        Assert.Equal("", Api.accessToken);
        Quit();

        // With no network there is no version check, so the game starts at once with no loading
        // shown.
        Application.internetReachability = NetworkReachability.NotReachable;
        Start();
        Assert.Equal(GameStatu.Finish, GameManager.Instance.GameStatu);
        Assert.False(Get<Image>("LoadingImage").enabled);
        Assert.False(Api.Loading.activeSelf);
    }

    [Fact]
    public void ANewerAppAProxyPageOrAClosedRegistrationStillStartTheGame()
    {
        // An app newer than the server's version does not block the start.
        Application.version = "2.0.0";
        Server.AppVersion = "1.9.10";
        Play();
        Quit();

        // An HTML page instead of JSON, as a captive network sends, leaves the game started but
        // not connected.
        Server.Page = "<html><body>Sign in to this network</body></html>";
        Start();
        Until(() => GameManager.Instance.GameStatu == GameStatu.Finish);
        Assert.False(Api.Connected);
        Quit();

        Server.Page = null;
        Server.RegisterClosed = true;
        // Rewriting the prefs drops the saved token, so start-up has to register, and the server
        // refuses.
        System.IO.File.WriteAllText(Prefs, TutoEnded);
        Start();
        Until(() => GameManager.Instance.GameStatu == GameStatu.Finish);
        Assert.False(Api.Connected);
        Assert.Equal("", Api.accessToken);
    }

    [Fact]
    public void NicknameIsTakenRefusedWhenUsedAndCheckedBeforeAnyCall()
    {
        Play();
        string name = ChangeName("Bea" + Guid.NewGuid().ToString("N").Substring(0, 8));
        Until(() => Api.Name == name);
        Assert.Equal(name, Get<Text>("PlayerName").text);

        // Registering again makes this client a new player, so the nickname now belongs to someone
        // else.
        Call(r => Api.Register(r));
        // The label is set to Me so the test can see that the refused change leaves it alone.
        Get<Text>("PlayerName").text = "Me";
        ChangeName(name);
        Until(() => Get<Text>("PlayerName").text == "Me");
        // The expected message depends on whether the connection check passes.
        string message = CheckInternet.Instance.CheckConnexion() ? "Username already used" : "Please check your Internet connection";
        Assert.Equal(message, Get<Text>("Message").text);

        // A name with a leading space or an empty name is refused locally. The label stays and no
        // loading overlay appears, so no request is sent.
        ChangeName(" Bob");
        Assert.Equal("Me", Get<Text>("PlayerName").text);
        Assert.False(Api.Loading.activeSelf);
        ChangeName("");
        Assert.Equal("Me", Get<Text>("PlayerName").text);
    }

    [Fact]
    public void PauseSendsTheProgressAndTheServerGivesItBack()
    {
        Play();
        // The server later reports 4,900 gold, so the upgrade and the unlock together cost 100 of
        // the 5,000.
        GameManager.Instance.MyPlayerProfile.SetGold(5000);
        Get<Canon>("Canon1").UpGradeDamage();
        Get<Canon>("Canon2").UnLocked();
        Assert.False(Api.synced);
        string uri = Api.Uri;
        Api.Uri = new GameServer().Uri; // a free port: the sync can't reach a server
        // A sync to an unreachable port ends with loading hidden and synced still false.
        Program.Command("pause", System.IO.TextWriter.Null);
        Until(() => !Api.Loading.activeSelf);
        Assert.False(Api.synced);
        Api.Uri = uri;
        Program.Command("pause", System.IO.TextWriter.Null);
        Until(() => Api.synced);

        Response infos = Call(r => Api.GetInfos(r));
        Assert.Equal(4900, infos.data.value.gold);
        // The first item's first prop is at level 2 after one upgrade. The second item is unlocked
        // and the third is still locked.
        Assert.Equal(2, infos.data.value.items[0].props[0].level);
        Assert.False(infos.data.value.items[1].isLocked);
        Assert.True(infos.data.value.items[2].isLocked);
    }

    [Fact]
    public void ExpiredTokenIsRefreshedAndUnknownOneRegistersAnew()
    {
        Play();
        string access = Api.accessToken, refresh = Api.refreshToken;
        // A zero lifetime makes the token expire at once. The next call refreshes the access
        // token, saves it, and keeps the same refresh token.
        Server.TokenSeconds = 0;
        Call(r => Api.GetInfos(r));
        Assert.NotEqual(access, Api.accessToken);
        Assert.Equal(refresh, Api.refreshToken);
        Assert.Equal(Api.accessToken, PlayerPrefs.GetString("access_token"));

        Server.TokenSeconds = 3600;
        // A token the server does not know leads to a new registration. Both tokens change and are
        // saved, and the tutorial flag stays set.
        Api.accessToken = "unknown";
        Call(r => Api.SyncData(r));
        Assert.NotEqual("unknown", Api.accessToken);
        Assert.NotEqual(refresh, Api.refreshToken);
        Assert.Equal(Api.refreshToken, PlayerPrefs.GetString("refresh_token"));
        Assert.Equal(1, PlayerPrefs.GetInt("EndTuto"));
    }

    [Fact]
    public void OtherCallsReachTheirNodes()
    {
        Play();
        Response bought = Call(r => Api.BuyItem("{\"name\":\"cannon_3\"}", r));
        // Buying cannon_3 unlocks the third item.
        Assert.False(bought.data.value.items[2].isLocked);
        Assert.Equal(5, Call(r => Api.BuyFloos("{\"quantity\":5}", r)).data.balance);
        Sync sync = new Sync { gold = 77, score = 9 };
        Assert.Equal(77, Call(r => Api.SyncPlayer(Sync.Serlize(sync), r)).data.value.gold);
        Assert.Equal("1.0.0", Call(r => Api.GetInfosApp(r)).data.value.appVersion.android);

        // Asks for page 0 with two entries. The score of 9 synced just above is expected first, at
        // rank 1.
        Response board = Call(r => Api.GetLeaderBoard(0, 2, r));
        Assert.Equal(2, board.data.pageSize);
        Assert.InRange(board.data.items.Count, 1, 2);
        Assert.Equal(9, board.data.items[0].score);
        Assert.Equal(1, board.data.items[0].rank);
        // The page count is the total rounded up by halves: 3 players give (3 + 1) / 2 = 2 pages.
        Assert.Equal((board.data.totalItems + 1) / 2, board.data.totalPages);
    }

    [Fact]
    public void PayloadsTravelAsJson()
    {
        Response response = Response.Deserlize("{\"task\":{\"label\":\"x\",\"status\":1},\"error\":{\"code\":401,\"subCode\":401003,\"erros\":[{\"field\":\"f\"}]},"
            + "\"data\":{\"value\":{\"appVersion\":{\"android\":\"1.2\"},\"player\":{\"merged\":true},\"achievements\":[{\"code\":\"a\",\"isAchieved\":true}],"
            + "\"items\":[{\"name\":\"cannon_1\",\"props\":[{\"name\":\"damage\",\"level\":4}]}]}}}");
        // Code 401 maps to NotAuthorized, status 1 to Done, and below, code 400 to Invalid.
        Assert.Equal(ResponseCode.NotAuthorized, response.error.code);
        Assert.Equal(TaskStatus.Done, response.task.status);
        Assert.Equal("f", response.error.erros[0].field);
        Assert.Equal("1.2", response.data.value.appVersion.android);
        Assert.True(response.data.value.player.merged);
        Assert.True(response.data.value.achievements[0].isAchieved);
        Assert.Equal(4, response.data.value.items[0].props[0].level);
        // An empty string gives null, and a new Error starts with an empty list rather than null.
        Assert.Null(Response.Deserlize(""));
        Assert.Empty(new Error().erros);

        Sync sync = new Sync();
        sync.items.cannon_2.props.cooldown = 3;
        // Sync defaults each item to quantity 0, locked, with every prop at 1; only the cooldown
        // set above differs.
        Assert.Contains("\"cannon_2\":{\"quantity\":0,\"isLocked\":true,\"props\":{\"damage\":1,\"critical_damage\":1,\"critical_chance\":1,\"cooldown\":3}}", Sync.Serlize(sync));
        Assert.Equal(3, Sync.Deserlize(Sync.Serlize(sync)).items.cannon_2.props.cooldown);
        Assert.Equal(2, ItemName.Deserlize(ItemName.Serlize(new ItemName { quantity = 2 })).quantity);
        Assert.Equal(5, PropName.Deserlize(PropName.Serlize(new PropName { damage = 5 })).damage);

        string array = JsonHelper.ToJson(new[] { new Reciept { Store = "s" }, new Reciept { TransactionID = "t" } });
        // JsonHelper wraps a bare array in an object under Items.
        Assert.StartsWith("{\"Items\":[", array);
        Assert.Equal("t", JsonHelper.FromJson<Reciept>(array)[1].TransactionID);
        Assert.Equal("n", Request.Deserlize("{\"requestNode\":\"n\"}").requestNode);
        Assert.Equal("p", PlayerData.Deserlize("{\"nickname\":\"p\"}").nickname);
        Assert.Equal(2, Value.Deserlize("{\"score\":2}").score);
        Assert.Equal(3, Data.Deserlize("{\"pageSize\":3}").pageSize);
        Assert.Equal("d", Props.Deserlize("{\"name\":\"d\"}").name);
        Assert.Equal(7, Items.Deserlize("{\"rank\":7}").rank);
        Assert.Equal(1, Achievements.Deserlize("{\"reward\":1}").reward);
        Assert.Equal("i", Version.Deserlize("{\"ios\":\"i\"}").ios);
        Assert.Equal("e", Erros.Deserlize("{\"traceId\":\"e\"}").traceId);
        Assert.Equal("l", Task.Deserlize("{\"label\":\"l\"}").label);
        Assert.Equal(ResponseCode.Invalid, Error.Deserlize("{\"code\":400}").code);
    }
}

/*
 * Tests ranking requests against a RankingServer that runs in the same process, and the screens
 * that use those requests. Each test instance points WWW at the server through an environment
 * setting and opens a fresh game key, so table contents never carry over between tests. Requests
 * answer through callbacks that set fields on the instance, and Wait steps frames until one of
 * them fires. The later tests build the ranking scene, the submit popup and the ranking button,
 * and check both what they show and what reaches the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>Against the ranking server stand-in, started once on a loopback port.</summary>
public class RankingTests : GameTest
{
    /// <summary>
    /// The static initializer starts one server for the whole class, and every test instance shares
    /// its address.
    /// </summary>
    static readonly string address = StartServer();

    static string StartServer()
    {
        // Listening on port 0 lets the operating system pick a free loopback port. The probe is
        // stopped so that the server can bind that same port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        new RankingServer(port).Start();
        return "http://127.0.0.1:" + port;
    }

    /// <summary>
    /// answer holds the rows from the latest data callback, failed is set by any error callback,
    /// and connected is set by the connection check. Only answer is cleared between requests.
    /// </summary>
    List<RankingData> answer;
    bool failed, connected;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with the server address set
    /// and its own game key. Tests that clear the address do so after this.
    /// </summary>
    public RankingTests()
    {
        Environment.SetEnvironmentVariable(WWW.HostSetting, address);
        RankingManager.Instance().Init("game-" + Guid.NewGuid());
    }

    void OnData(List<RankingData> list) { answer = list; }
    void OnError() { failed = true; }

    /// <summary>
    /// answer is cleared first so that an earlier reply cannot end the wait. Because failed is
    /// never cleared, once an error has arrived every later Wait returns at once, with null.
    /// </summary>
    List<RankingData> Wait()
    {
        answer = null;
        Assert.True(StepUntil(() => answer != null || failed), "no answer");
        return answer;
    }

    [Fact]
    public void RankingCallsSendRankReadAndErase()
    {
        RankingManager ranking = RankingManager.Instance();
        // The connection check has to succeed before the sends that follow.
        ranking.CheckInternetConnection(() => connected = true, OnError);
        Assert.True(StepUntil(() => connected));

        // The first entry on an empty table is placed at position 1.
        ranking.SendPoints("Ana", 120, "1", "device-a", OnData, OnError);
        Assert.Equal(1, Wait()[0].position);
        ranking.SendPoints("Bia", 300, "3000", "device-b", OnData, OnError);
        Wait();
        // A lower score from the same device does not replace the stored 120. The reply gives 120
        // at position 2, behind the 300 sent from device-b.
        ranking.SendPoints("Ana", 90, "2", "device-a", OnData, OnError);
        RankingData ana = Wait()[0];
        Assert.Equal(120, ana.points);
        Assert.Equal(2, ana.position);

        // The table comes back ordered by points. The tag field carries the material string given
        // when sending, here 3000.
        ranking.GetGameRanking(10, "device-a", OnData, OnError);
        List<RankingData> table = Wait();
        Assert.Equal(new[] { "Bia", "Ana" }, table.Select(r => r.nick));
        Assert.Equal(new[] { 1, 2 }, table.Select(r => r.position));
        Assert.Equal("3000", table[0].tag);

        // With a limit of 1, device-a's own row is still returned after the top row.
        ranking.GetGameRanking(1, "device-a", OnData, OnError);
        Assert.Equal(new[] { "Bia", "Ana" }, Wait().Select(r => r.nick));
        ranking.GetMyRankingData("device-a", OnData, OnError);
        Assert.Equal(new[] { "Ana" }, Wait().Select(r => r.nick));

        // Erasing clears this game's table. The read overload that takes no device id then gets no
        // rows.
        ranking.EraseAllGameRanking(OnData, OnError);
        Wait();
        ranking.GetGameRanking(10, OnData, OnError);
        Assert.Empty(Wait());
    }

    [Fact]
    public void RankingDataReadsRowsAndSkipsShortOnes()
    {
        // Rows are split on the triple-bang marker and fields on the single one. The middle row
        // has only three fields and is dropped. In the kept rows the second field is the device id
        // and the fifth is the position.
        List<RankingData> rows = RankingData.FromString("g[!]d1[!]Ana[!]10[!]1[!]0[!!!]g[!]d2[!]Bia[!!!]g[!]d3[!]Cid[!]5[!]2[!]4");
        Assert.Equal(new[] { "Ana", "Cid" }, rows.Select(r => r.nick));
        Assert.Equal("d3", rows[1].deviceid);
        Assert.Equal(2, rows[1].position);
        Assert.Empty(RankingData.FromString(string.Empty));
    }

    [Fact]
    public void UnreachableServerRunsTheErrorPaths()
    {
        // With the host setting cleared, both requests fail within a single step. The error
        // callback fires, and the connection success callback never does.
        Environment.SetEnvironmentVariable(WWW.HostSetting, null);
        RankingManager.Instance().CheckInternetConnection(() => connected = true, OnError);
        RankingManager.Instance().GetGameRanking(10, OnData, OnError);
        Host.Step();
        Assert.True(failed);
        Assert.False(connected);

        GameObject error = null;
        // The error object is captured while the scene is built, and one step later the screen has
        // shown it.
        Ranking(() => error = RankingScreen().connectonError);
        Host.Step();
        Assert.True(error.activeSelf);
    }

    /// <summary>
    /// Must be called inside a scene builder. It gives the controller ten rows of name, points,
    /// position and icon, three crowns, the own-row fields, and the loading, error and own-bar
    /// objects. The error object starts hidden, so only the screen's failure path can show it.
    /// </summary>
    static RanckingController RankingScreen()
    {
        RanckingController screen = With<RanckingController>("Ranking");
        Func<string, int, SpriteText[]> texts = (name, n) => Enumerable.Range(0, n).Select(i => Text(name + i)).ToArray();
        screen.nomes = texts("Nome", 10);
        screen.points = texts("Pontos", 10);
        screen.pos = texts("Pos", 10);
        screen.icons = Enumerable.Range(0, 10).Select(i => With<PackedSprite>("Icon" + i)).ToArray();
        screen.crowns = Enumerable.Range(0, 3).Select(i => With<PackedSprite>("Coroa" + i)).ToArray();
        screen.myPosition = Text("MyPos");
        screen.myName = Text("MyName");
        screen.myScore = Text("MyScore");
        screen.myIcon = With<PackedSprite>("MyIcon");
        screen.loading = new GameObject("Loading");
        screen.connectonError = new GameObject("Erro");
        screen.connectonError.SetActive(false);
        screen.myRanckingBar = new GameObject("MyBar");
        return screen;
    }

    /// <summary>
    /// Every call registers the builder again and reloads the scene. The second load in the screen
    /// test uses this to show data sent in between.
    /// </summary>
    static void Ranking(Action build)
    {
        Host.Scene(LevelManager.RANKING, () => { MainCamera(); Sounds(); build(); });
        Host.Load(LevelManager.RANKING);
    }

    [Fact]
    public void RankingScreenFillsRowsAndMarksTheDevicesOwn()
    {
        // The first load reads an empty table, and the loading object is removed once that request
        // ends.
        Ranking(() => RankingScreen());
        Assert.True(StepUntil(() => GameObject.Find("Loading") == null));

        RankingManager ranking = RankingManager.Instance();
        ranking.SendPoints("Ana", 120, "1", "device-a", OnData, OnError);
        Wait();
        // This overload takes no device id, so the entry belongs to this device and later shows as
        // its own row.
        ranking.SendPoints("Eu", 300, "4000", OnData, OnError);
        Wait();
        Ranking(() => RankingScreen());
        // The rows are filled from an asynchronous reply, so the test steps until the first name
        // is no longer empty.
        Assert.True(StepUntil(() => GameObject.Find("Nome0").GetComponent<SpriteText>().Text != string.Empty));
        Assert.Equal(new[] { "Eu", "Ana", "" }, new[] { "Nome0", "Nome1", "Nome2" }.Select(n => GameObject.Find(n).GetComponent<SpriteText>().Text));
        Assert.Equal("300m", GameObject.Find("Pontos0").GetComponent<SpriteText>().Text);
        Assert.Equal("2", GameObject.Find("Pos1").GetComponent<SpriteText>().Text);
        // Only this device's own row is coloured green; other rows stay white.
        Assert.Equal(new Color(0, 1, 0, 1), GameObject.Find("Nome0").renderer.material.color);
        Assert.Equal(Color.white, GameObject.Find("Nome1").renderer.material.color);
        // The icon animation follows each row's tag, 4000 and 1 here.
        Assert.Equal("6", GameObject.Find("Icon0").GetComponent<PackedSprite>().currentAnimation);
        Assert.Equal("1", GameObject.Find("Icon1").GetComponent<PackedSprite>().currentAnimation);
        // The icon of the unused third row is removed.
        Assert.Null(GameObject.Find("Icon2"));
        Assert.Equal("Eu", GameObject.Find("MyName").GetComponent<SpriteText>().Text);
        Assert.Equal("6", GameObject.Find("MyIcon").GetComponent<PackedSprite>().currentAnimation);
        // The own-position bar is removed because this device's row is already in the visible
        // list.
        Assert.Null(GameObject.Find("MyBar"));
        Assert.Null(GameObject.Find("Loading"));
        // Crown 1 sits 0.12 units above the second name row.
        Assert.Equal(GameObject.Find("Nome1").transform.position.y + 0.12f, GameObject.Find("Coroa1").transform.position.y, 3);
    }

    static void SubmitScene()
    {
        ResultsTests.Resultado(() =>
        {
            ImputObject imput = Box("Nome", new Vector3(0, 0, 10)).AddComponent<ImputObject>();
            SpriteText name = imput.gameObject.AddComponent<SpriteText>();
            imput.nullName = Text("Placeholder");
            GameObject popUp = new GameObject("PopUpSubmit");
            popUp.tag = "PopUpSubmit";
            PopUpSubmit submit = popUp.AddComponent<PopUpSubmit>();
            submit.highScore = Text("HighScore");
            submit.inputName = name;
            Buttons send = Box("Enviar", new Vector3(2, -2, 10)).AddComponent<Buttons>();
            send.type = Buttons.BOTAO_TYPE.SUBMITHIGHSCORE;
            send.star = new GameObject("Star");
            send.timeStar = 0.1f;
        });
        Host.Step();
    }

    [Fact]
    public void SubmitSendsTheTypedNameAndSavesIt()
    {
        // The record 77 and material 3 saved here are what the submit sends as points and tag.
        Save.Instance().AddToSave(77);
        Save.Instance().SaveIDMaterial(3);
        // A minimal ranking scene is registered so that the load after a successful submit has a
        // target.
        Host.Scene(LevelManager.RANKING, () => MainCamera());
        SubmitScene();
        Tap(GameObject.Find("Nome"));
        // The field keeps only the first ten characters and then drops anything that is not a
        // letter, digit or space. Here the first ten characters are "Bob!! The ", and removing the
        // two bangs leaves "Bob The ".
        Host.Keyboard("Bob!! The Builder", true);
        Host.Step();
        Tap(GameObject.Find("Enviar"));
        Host.Run(0.7f);
        Assert.Equal("Bob The ", Save.Instance().LoadNameRancking());
        Assert.Contains("Botao Estrela 03", Played(0.2f));
        Assert.Equal(LevelManager.RANKING, Application.loadedLevelName);

        RankingManager.Instance().GetMyRankingData(OnData, OnError);
        RankingData mine = Wait().Single();
        Assert.Equal("Bob The ", mine.nick);
        Assert.Equal(77, mine.points);
        Assert.Equal("3", mine.tag);

        // A second submit, without typing and with a name already saved from the first, still goes
        // to the ranking scene.
        SubmitScene();
        Tap(GameObject.Find("Enviar"));
        Host.Run(0.7f);
        Assert.Equal(LevelManager.RANKING, Application.loadedLevelName);
        NothingThrown();
    }

    [Fact]
    public void SubmitRefusesEmptyAndBadNames()
    {
        // With an empty name the popup is turned away from zero rotation and the refusal sound
        // plays.
        SubmitScene();
        GameObject popUp = GameObject.Find("PopUpSubmit");
        Tap(GameObject.Find("Enviar"));
        Host.Run(0.2f);
        Assert.NotEqual(Vector3.zero, popUp.transform.eulerAngles);
        Assert.Contains("Botao Estrela Single", Played(0.2f));

        Tap(GameObject.Find("Nome"));
        // This name is rejected. A second refusal sound plays, the scene stays on results, no name
        // is saved and the server table stays empty.
        Host.Keyboard("your ASS", true);
        Host.Step();
        Tap(GameObject.Find("Enviar"));
        Host.Run(1f);
        Assert.Equal(2, Played(0.2f).Count(n => n == "Botao Estrela Single"));
        Assert.Equal(LevelManager.RESULTADO, Application.loadedLevelName);
        Assert.Equal(string.Empty, Save.Instance().LoadNameRancking());
        RankingManager.Instance().GetGameRanking(10, OnData, OnError);
        Assert.Empty(Wait());
    }

    [Fact]
    public void RankingButtonGoesOnlineAndShowsOfflineStar()
    {
        // The builder is reused for an offline load and an online load, each made by a fresh Scene
        // call.
        Action build = () =>
        {
            MainCamera().GetComponent<Camera>().orthographic = true;
            Sounds();
            Buttons button = Box("Ranking", new Vector3(0, 0, 10)).AddComponent<Buttons>();
            button.type = Buttons.BOTAO_TYPE.RANCKING;
            button.star = new GameObject("Star");
            button.blueStar = new GameObject("BlueStar");
        };
        // Offline, BlueStar stays and Star is removed, and a tap only plays the refusal sound and
        // leaves the helper's "Test" scene loaded.
        Environment.SetEnvironmentVariable(WWW.HostSetting, null);
        Scene(build);
        Host.Step();
        Assert.True(GameObject.Find("BlueStar").activeSelf);
        Assert.Null(GameObject.Find("Star"));
        Tap(GameObject.Find("Ranking"));
        Host.Run(0.3f);
        Assert.Contains("Botao Estrela Single", Played(0.2f));
        Assert.Equal("Test", Application.loadedLevelName);

        // Online, BlueStar is removed once the connection check succeeds, Star stays, and a tap
        // loads the ranking scene.
        Environment.SetEnvironmentVariable(WWW.HostSetting, address);
        Scene(build);
        Assert.True(StepUntil(() => GameObject.Find("BlueStar") == null));
        Assert.NotNull(GameObject.Find("Star"));
        Tap(GameObject.Find("Ranking"));
        Host.Run(0.3f);
        Assert.Equal(LevelManager.RANKING, Application.loadedLevelName);
    }
}

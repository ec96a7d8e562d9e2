/*
 * Tests for the menus and the scenes around them. Most tests build a scene from plain objects,
 * load it, then drive it with taps, held or dragged presses and keys while stepping frames or
 * running time. They then check which scene is loaded, which level Loading is told to load next,
 * save values, player prefs, sounds and the shapes of panels. The save and the host state are
 * shared between scenes within a test, so values set before a scene loads are read by its objects.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Builds a main-menu scene with an orthographic camera, the sound manager and the unlock
    /// values, plus the test's own objects. It then loads the scene and steps one frame before the
    /// test acts.
    /// </summary>
    static void Menu(Action extra)
    {
        Host.Scene(LevelManager.MAIN_MENU, () =>
        {
            MainCamera().GetComponent<Camera>().orthographic = true;
            Sounds();
            With<Valoresoutfit>("DESBLOQUEIO");
            extra();
        });
        Host.Load(LevelManager.MAIN_MENU);
        Host.Step();
    }

    static Buttons Button(string name, Buttons.BOTAO_TYPE type, float x)
    {
        // Buttons are boxes at z 10, in front of the camera, so a tap at their screen point hits
        // their collider.
        Buttons b = Box(name, new Vector3(x, 0, 10)).AddComponent<Buttons>();
        b.type = type;
        return b;
    }

    [Fact]
    public void SplashScreensFadeThroughAndLoadTheirScene()
    {
        Scene(() =>
        {
            MainCamera();
            SplashScreen splash = With<SplashScreen>("Splash");
            splash.image = new GameObject("Logo");
            splash.sceneToLoad = LevelManager.MAIN_MENU;
        });
        // By 1.5 s the logo is showing. By 4.6 s the splash is still in the test scene, and by 4.9
        // s it has loaded the main menu.
        Host.Run(1.5f);
        Assert.True(GameObject.Find("Logo").activeSelf);
        Host.Run(3.1f);
        Assert.Equal("Test", Application.loadedLevelName);
        Host.Run(0.3f);
        Assert.Equal(LevelManager.MAIN_MENU, Application.loadedLevelName);

        Scene(() =>
        {
            MainCamera().GetComponent<Camera>().orthographic = true;
            LanlaTec.SplashScreen splash = With<LanlaTec.SplashScreen>("Lanla");
            splash.logo = new Texture2D(200, 100);
            splash.sceneToLoad = LevelManager.LOADING;
        });
        Host.Run(1.5f);
        // The second splash draws its logo with its own renderer, scaled up past 1, and moves on
        // to Loading after 4.9 s in all.
        Assert.True(GameObject.Find("Lanla").renderer.enabled);
        Assert.True(GameObject.Find("Lanla").transform.localScale.x > 1);
        Host.Run(3.4f);
        Assert.Equal(LevelManager.LOADING, Application.loadedLevelName);
    }

    [Fact]
    public void SceneLoaderChangesSceneAfterItsDelay()
    {
        Scene(() => { MainCamera(); SceneLoader loader = With<SceneLoader>("Loader"); loader.delay = 2; loader.sceneToLoad = LevelManager.RANKING; });
        // With a 2 s delay, the scene is unchanged at 1.9 s and has switched to ranking by 2.1 s.
        Host.Run(1.9f);
        Assert.Equal("Test", Application.loadedLevelName);
        Host.Run(0.2f);
        Assert.Equal(LevelManager.RANKING, Application.loadedLevelName);
    }

    [Fact]
    public void LogoScalesInThenStarsThenPulses()
    {
        Scene(() =>
        {
            Logo logo = With<Logo>("Logo");
            logo.star1 = new GameObject("Star1");
            logo.star2 = new GameObject("Star2");
            logo.blackStar = new GameObject("BlackStar");
        });
        Host.Step();
        // The logo starts at scale 0, and its stars are inactive, so Find returns null for them.
        Assert.Equal(0, GameObject.Find("Logo").transform.localScale.x);
        Assert.Null(GameObject.Find("Star1"));
        Host.Run(1.1f);
        // By about 1.1 s the logo reaches full size, the first star shows and the black star has
        // begun to turn.
        Assert.Equal(1, GameObject.Find("Logo").transform.localScale.x, 3);
        Assert.True(GameObject.Find("Star1").activeSelf);
        Assert.NotEqual(0, GameObject.Find("BlackStar").transform.eulerAngles.z);
        Host.Run(1.2f);
        Assert.Equal(1, GameObject.Find("Star2").transform.localScale.x, 3);
        Host.Run(0.5f);
        float pulse = GameObject.Find("Logo").transform.localScale.x;
        // Once the stars are in, the logo keeps pulsing just under full size, between 0.9 and 1.
        Assert.True(pulse < 1 && pulse > 0.9f, "pulse " + pulse);
    }

    [Fact]
    public void MainMenuStartsMusicOnceResetsTutorialAndMakesUnlockValues()
    {
        // The tutorial flag is set first, so the test can show that MainMenu clears it.
        SetStatic(typeof(HowToPlay), "hasShown", true);
        Menu(() => With<MainMenu>("MainMenu"));
        AudioSourceController bgm = SoundManager.Instance().bgmChannel;
        Assert.True(bgm.IsPlaying());
        Assert.Equal("mainmenu", bgm.audioTag);
        Assert.False((bool)typeof(HowToPlay).GetField("hasShown", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null));
        Assert.Equal("YOUR_RANKING_APP_ID", Get<string>(RankingManager.Instance(), "gameid"));
        Assert.NotNull(GameObject.Find("DESBLOQUEIO").GetComponent<Valoresoutfit>());

        // Loading the main menu again must not start the menu music a second time. Exactly one
        // start at volume 0.5 is expected over both loads.
        LevelManager.LoadLevel(LevelManager.MAIN_MENU);
        Host.Step();
        Host.Step();
        Assert.Equal(1, Played(0.5f).Count(n => n == SoundList.MUSIC.MENU));
    }

    [Fact]
    public void MenuPiecesShowRecordsRabbitAnalyticsQuitAndFacebook()
    {
        // A distance of 321 and 12 papers are saved before the scene loads, so the markers read
        // them on start.
        Save.Instance().AddToSave(321);
        Save.Instance().AddPapelSomaSave(12);
        // The web host setting is set only while the scene is built, and cleared straight after.
        Environment.SetEnvironmentVariable(WWW.HostSetting, "http://127.0.0.1:1");
        Menu(() =>
        {
            Marcadores distancia = With<Marcadores>("Distancia");
            distancia.distancia = true;
            distancia.gameObject.AddComponent<SpriteText>();
            Marcadores papel = With<Marcadores>("Papel");
            papel.papel = true;
            papel.gameObject.AddComponent<SpriteText>();
            With<AnalyticsInitializer>("Analytics");
            With<Quit>("Quit");
            GameObject facebook = Box("Facebook", new Vector3(2, 3, 10));
            facebook.AddComponent<Facebook>();
            new GameObject("facebook_icon").transform.parent = facebook.transform;
            new GameObject("facebook_hand").transform.parent = facebook.transform;
        });
        Environment.SetEnvironmentVariable(WWW.HostSetting, null);
        // The distance marker adds an m suffix, while the paper marker shows the bare count.
        Assert.Equal("321m", GameObject.Find("Distancia").GetComponent<SpriteText>().Text);
        Assert.Equal("12", GameObject.Find("Papel").GetComponent<SpriteText>().Text);
        Assert.True(GameObject.Find("facebook_icon").activeSelf);

        int views = Analytics.Instance().views.Count;
        // A quarter second after loading, exactly one new analytics view, Start Game, has been
        // recorded.
        Host.Run(0.25f);
        Assert.Equal("Start Game", Analytics.Instance().views.Last());
        Assert.Equal(views + 1, Analytics.Instance().views.Count);

        Tap(GameObject.Find("Facebook"));
        Assert.Equal(new[] { "https://www.facebook.com/selridor" }, Host.openedUrls);
        // Escape on the menu quits the application.
        Host.Press(KeyCode.Escape);
        Host.Step();
        Assert.True(Host.quitCalled);
    }

    [Fact]
    public void StartGoesToGameOrOutfitsByThresholdAndLock()
    {
        Action menu = () => Menu(() => Button("Start", Buttons.BOTAO_TYPE.START, 0));
        menu();
        // With no progress, Start goes through Loading to the game and plays the button sound at
        // volume 0.2.
        Tap(GameObject.Find("Start"));
        Assert.Equal(LevelManager.LOADING, Application.loadedLevelName);
        Assert.Equal(LevelManager.IN_GAME, Loading.levelToLoad);
        Assert.Contains("Botao Estrela 03", Played(0.2f));

        // A summed distance of 2500 sends Start to the outfits screen instead. The next step takes
        // the 2500 back off.
        Save.Instance().AddDistanciaSomaSave(2500);
        menu();
        Tap(GameObject.Find("Start"));
        Assert.Equal(LevelManager.OUTFITS, Loading.levelToLoad);

        Save.Instance().AddDistanciaSomaSave(-2500);
        menu();
        // A chosen costume of 5 also leads to outfits, even without the distance.
        Save.Instance().SetTempIdMaterial(5);
        Tap(GameObject.Find("Start"));
        Assert.Equal(LevelManager.OUTFITS, Loading.levelToLoad);

        Scene(() => { MainCamera().GetComponent<Camera>().orthographic = true; Sounds(); Button("StartGame", Buttons.BOTAO_TYPE.STARTGAME, 0); });
        Save.Instance().SetTempIdMaterial(1);
        // On the screen where the game is started, a costume of 1 goes on to the game.
        Tap(GameObject.Find("StartGame"));
        Assert.Equal(LevelManager.IN_GAME, Loading.levelToLoad);
    }

    [Fact]
    public void OptionsSlideInAndOut()
    {
        Menu(() =>
        {
            new GameObject("Options").transform.position = new Vector3(-11, 0, 0);
            Button("OptionsButton", Buttons.BOTAO_TYPE.OPTIONS, 0);
            Button("Quit", Buttons.BOTAO_TYPE.QUIT, 2);
        });
        Tap(GameObject.Find("OptionsButton"));
        // The panel starts off screen at x -11 and slides to 0 within about a second.
        Host.Run(1.1f);
        GameObject panel = GameObject.Find("Options");
        Assert.Equal(0, panel.transform.position.x, 3);
        // The quit button here closes the options panel instead of leaving, sliding it back to
        // -11.
        Tap(GameObject.Find("Quit"));
        Host.Run(1.1f);
        Assert.Equal(-11, panel.transform.position.x, 3);
    }

    /// <summary>
    /// Builds a main menu with a hidden reset panel that holds Yes and No buttons, and a distance
    /// marker. The reset button and both answers share a reference to the panel.
    /// </summary>
    static GameObject ResetMenu()
    {
        GameObject panel = null;
        Menu(() =>
        {
            panel = new GameObject("Reset");
            Buttons reset = Button("ResetButton", Buttons.BOTAO_TYPE.RESET, 0);
            reset.reset = panel;
            foreach (Buttons b in new[] { Button("Yes", Buttons.BOTAO_TYPE.YES, -1.5f), Button("No", Buttons.BOTAO_TYPE.NO, 1.5f) })
            {
                b.transform.parent = panel.transform;
                b.reset = panel;
            }
            Marcadores marcador = With<Marcadores>("Marcador");
            marcador.distancia = true;
            marcador.gameObject.AddComponent<SpriteText>();
            panel.SetActive(false);
        });
        return panel;
    }

    [Fact]
    public void ResetAsksAndYesClearsTheSave()
    {
        Save.Instance().AddToSave(500);
        GameObject panel = ResetMenu();
        Tap(GameObject.Find("ResetButton"));
        Host.Run(0.6f);
        Assert.True(panel.activeSelf);
        // Tapping reset shows the panel and scales it to 0.8 within 0.6 s.
        Assert.Equal(0.8f, panel.transform.localScale.x, 3);

        Tap(GameObject.Find("Yes"));
        Host.Run(0.4f);
        // Yes clears the saved distance, and the marker redraws as 0m. The panel hides itself
        // about 0.6 s later.
        Assert.Equal(0, Save.Instance().LoadSave());
        Assert.Equal("0m", GameObject.Find("Marcador").GetComponent<SpriteText>().Text);
        Host.Run(0.6f);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void ResetNoKeepsTheSave()
    {
        Save.Instance().AddToSave(500);
        GameObject panel = ResetMenu();
        Tap(GameObject.Find("ResetButton"));
        Host.Run(0.6f);
        Tap(GameObject.Find("No"));
        Host.Run(1f);
        Assert.False(panel.activeSelf);
        // No hides the panel and leaves the saved 500 as it was.
        Assert.Equal(500, Save.Instance().LoadSave());
    }

    [Fact]
    public void StarButtonsGrowWhileHeldSpinThenAct()
    {
        Menu(() =>
        {
            Buttons menu = Button("MainMenu", Buttons.BOTAO_TYPE.MAIN_MENU, 0);
            menu.star = new GameObject("Star");
            menu.timeStar = 0.4f;
            Button("Retry", Buttons.BOTAO_TYPE.RETRY, 2);
        });
        GameObject star = GameObject.Find("Star");
        Vector3 p = Camera.main.WorldToScreenPoint(GameObject.Find("MainMenu").transform.position);
        // Holding the press for the star time of 0.4 s grows the star to 1.3.
        Host.Mouse(true, p);
        Host.Run(0.4f);
        Assert.Equal(1.3f, star.transform.localScale.x, 3);
        Host.Mouse(false, p);
        Host.Run(0.2f);
        // On release, the star spins before the button acts, so the main menu is still loaded at
        // this point. After a further 0.3 s the star is back at scale 1.
        Assert.NotEqual(0, star.transform.localEulerAngles.z);
        Assert.Equal(LevelManager.MAIN_MENU, Application.loadedLevelName);
        Host.Run(0.3f);
        Assert.Equal(1, GameObject.Find("Star").transform.localScale.x, 3);

        Menu(() => Button("Retry", Buttons.BOTAO_TYPE.RETRY, 2));
        Host.Mouse(true, Camera.main.WorldToScreenPoint(GameObject.Find("Retry").transform.position));
        Host.Step();
        // Pressing on Retry and then releasing away from it must neither change the scene nor
        // throw.
        Host.Mouse(true, Vector3.zero);
        Host.Step();
        Host.Mouse(false, Vector3.zero);
        Host.Step();
        Assert.Equal(LevelManager.MAIN_MENU, Application.loadedLevelName);
        NothingThrown();

        // A real tap on Retry goes through Loading to the game.
        Tap(GameObject.Find("Retry"));
        Assert.Equal(LevelManager.LOADING, Application.loadedLevelName);
        Assert.Equal(LevelManager.IN_GAME, Loading.levelToLoad);
    }

    [Fact]
    public void SubmitPopUpOpensAndCloses()
    {
        GameObject popUp = null;
        Menu(() =>
        {
            popUp = new GameObject("PopUpSubmit");
            popUp.tag = "PopUpSubmit";
            Buttons open = Button("Open", Buttons.BOTAO_TYPE.OPENSUBMIT, 0);
            open.ifSubmitButton = popUp;
            Button("Close", Buttons.BOTAO_TYPE.CLOSESUBMIT, 2);
            ImputObject imput = Box("Nome", new Vector3(0, 3, 10)).AddComponent<ImputObject>();
            imput.gameObject.AddComponent<SpriteText>();
            imput.nullName = Text("Placeholder");
            popUp.SetActive(false);
        });
        Tap(GameObject.Find("Open"));
        Host.Run(0.6f);
        Assert.True(popUp.activeSelf);
        // Open shows the pop-up at full scale within 0.6 s, and Close shrinks it to zero.
        Assert.Equal(1, popUp.transform.localScale.x, 3);
        Tap(GameObject.Find("Close"));
        Host.Run(0.6f);
        Assert.Equal(0, popUp.transform.localScale.x, 3);
        NothingThrown();
    }

    [Fact]
    public void OnGuiMenuStartsResetsAndExits()
    {
        Save.Instance().AddToSave(44);
        Scene(() => { MainCamera(); Sounds(); With<Button>("Menu"); });
        Host.Step();
        // GUI y runs down from the top of the screen while mouse y runs up from the bottom, so
        // each click flips y against the screen height.
        Action<float, float> click = (x, y) =>
        {
            Host.Mouse(true, new Vector3(x, Screen.height - y));
            Host.Step();
            Host.Mouse(false, Vector3.zero);
            Host.Step();
        };
        // The button at y 240 clears the save, the one at 290 quits, and the one at 90 starts the
        // game.
        click(300, 240);
        Assert.Equal(0, Save.Instance().LoadSave());
        click(300, 290);
        Assert.True(Host.quitCalled);
        click(300, 90);
        Assert.Equal(LevelManager.IN_GAME, Application.loadedLevelName);
    }

    [Fact]
    public void VolumeBarsMoveSaveAndApply()
    {
        Save.Instance().SetBGMValue(1, true);
        GameObject bar = null;
        Scene(() =>
        {
            MainCamera().GetComponent<Camera>().orthographic = true;
            Sounds().PlayBGM(SoundList.MUSIC.MENU);
            OptionsScreen options = With<OptionsScreen>("OptionsScreen");
            bar = Box("BGM", new Vector3(0, 0, 10));
            options.bmg = bar.AddComponent<BarSFXBGM>();
            options.bmg.type = BarSFXBGM.BAR_TYPE.BGM_BAR;
            options.sfx = Box("SFX", new Vector3(0, 2, 10)).AddComponent<BarSFXBGM>();
        });
        Host.Step();
        Tap(bar);
        Tap(GameObject.Find("SFX"));
        // Plain taps on the bars leave both saved values at 1.
        Assert.Equal(1f, PlayerPrefs.GetFloat("bgmValue_", 0));
        Assert.Equal(1f, PlayerPrefs.GetFloat("sfxValue_", 0));
        Vector3 p = Camera.main.WorldToScreenPoint(bar.transform.position);
        Host.Mouse(true, p);
        Host.Step();
        // Taking the half-width as 5 × 640 / 960 ≈ 3.33 world units across 320 pixels, a drag of 3
        // units is 320 × 3 / 3.33 = 288 pixels to the left.
        float halfWidth = 5 * 640f / 960;
        Host.Mouse(true, p - new Vector3(320 * 3 / halfWidth, 0, 0));
        Host.Step();
        // Dragging the bar to x -3 sets the music value to 0.5, and the channel volume becomes
        // 0.25. The stored pref stays at 1 while the press is held.
        Assert.Equal(-3, bar.transform.localPosition.x, 2);
        Assert.Equal(0.5f, Save.Instance().GetBGMValue(), 2);
        Assert.Equal(0.25f, SoundManager.Instance().bgmChannel.GetComponent<AudioSource>().volume, 2);
        Assert.Equal(1f, PlayerPrefs.GetFloat("bgmValue_", 1));
        Host.Mouse(false, p);
        Host.Step();
        // The new value is written to player prefs only when the press is released.
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("bgmValue_", 1), 2);
    }
}

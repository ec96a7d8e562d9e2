/*
 * Exercises the Save singleton's stored record, running totals, pop-up values, ranking name,
 * costume id and volume settings, then its partial and full resets and the cheat override of
 * totals. It also drives the RevMobUtils ad wrapper through init, load, immediate, next-frame and
 * delayed showing, and removal, counting the events raised at each step with Host frames and
 * timers.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveAndAdsTests : GameTest
{
    [Fact]
    public void SaveKeepsRecordsTotalsPopUpsNameCostumeAndVolumes()
    {
        Save save = Save.Instance();
        save.AddToSave(120);
        save.AddDistanciaSomaSave(120);
        // Totals accumulate across calls, so distance reads back as 120 + 30 = 150 and paper as 4
        // + 3 = 7.
        save.AddDistanciaSomaSave(30);
        save.AddPapelSomaSave(4);
        save.AddPapelSomaSave(3);
        save.AddDistanciaSavePopUp(30);
        save.AddPontosPapelSavePopUp(3);
        save.SaveNameRancking("Bob");
        save.SaveIDMaterial(2);
        // The temporary id overrides what GetIDMaterial reports (5), while LoadIdMaterial still
        // returns the stored 2.
        save.SetTempIdMaterial(5);
        // A false flag keeps the volume in memory only: GetBGMValue gives 0.25 but the "bgmValue_"
        // preference stays at its default 1, whereas the SFX call with true writes 0.75.
        save.SetBGMValue(0.25f, false);
        save.SetSFXValue(0.75f, true);

        Assert.Equal(120, save.LoadSave());
        Assert.Equal(150, save.LoadDistanciaSomaSave());
        Assert.Equal(7, save.LoadPapelSomaSave());
        // Both paper readers agree here; after ResetDefined they split (0 versus 5), so they read
        // separate values.
        Assert.Equal(7, save.LoadPapelSomaSave2());
        Assert.Equal(30, save.LoadDistanciaSavePopUp());
        Assert.Equal(3, save.LoadPontosPapelSavePopUp());
        Assert.Equal("Bob", save.LoadNameRancking());
        Assert.Equal(5, save.GetIDMaterial());
        Assert.Equal(2, save.LoadIdMaterial());
        Assert.Equal(0.25f, save.GetBGMValue());
        Assert.Equal(1f, PlayerPrefs.GetFloat("bgmValue_", 1f));
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("sfxValue_", 1f));
    }

    [Fact]
    public void ResetsClearWhatTheySayAndTheCheatLiftsTotals()
    {
        Save save = Save.Instance();
        // A distance marker showing "90m" lets the test see ResetDefined rewrite the displayed
        // record to "0m".
        Marcadores marcador = With<Marcadores>("Recorde");
        marcador.gameObject.AddComponent<SpriteText>().Text = "90m";
        marcador.distancia = true;
        save.AddToSave(90);
        save.AddDistanciaSomaSave(200);
        save.AddPapelSomaSave(5);
        save.SaveIDMaterial(3);

        // ResetDefined clears the record, the first paper total and the costume, but leaves the
        // distance total and the second paper total untouched.
        save.ResetDefined();
        Assert.Equal(0, save.LoadSave());
        Assert.Equal(0, save.LoadPapelSomaSave());
        Assert.Equal(0, save.LoadIdMaterial());
        Assert.Equal(200, save.LoadDistanciaSomaSave());
        Assert.Equal(5, save.LoadPapelSomaSave2());
        Assert.Equal("0m", marcador.GetComponent<SpriteText>().Text);

        // With the cheat on, both total readers report 1000000 regardless of what is stored; it is
        // switched off so the reset checks below read real values.
        Cheat.Instance().usingCheat = true;
        Assert.Equal(1000000, save.LoadDistanciaSomaSave());
        Assert.Equal(1000000, save.LoadPapelSomaSave2());
        Cheat.Instance().usingCheat = false;

        List<string> events = new List<string>();
        save.AddEventListener(Save.ON_RESET, e => events.Add(e.type));
        // A full Reset zeroes the remaining totals and raises ON_RESET exactly once.
        save.Reset();
        Assert.Equal(0, save.LoadDistanciaSomaSave());
        Assert.Equal(0, save.LoadPapelSomaSave2());
        Assert.Equal(new[] { Save.ON_RESET }, events);
    }

    [Fact]
    public void RevMobUtilsLoadsShowsNextFrameShowsLaterAndRemovesWithEvents()
    {
        RevMobUtils ads = RevMobUtils.Instance();
        List<string> events = new List<string>();
        foreach (string type in new[] { RevMobUtils.Event_AdDidReceive, RevMobUtils.Event_AdDisplayed, RevMobUtils.Event_UserClosedTheAd })
            ads.AddEventListener(type, e => events.Add(e.type));

        // Showing before Init only logs a message.
        ads.ShowFullScreenAd();
        Assert.Contains("Can not open FullScreen AD, revmob object is null", ads.outputMessages);

        // Passing a single SYSTEM registers only that platform's key; two ids register both.
        ads.Init("android-id", RevMobUtils.SYSTEM.IOS);
        Assert.Equal(new[] { "IOS" }, Get<RevMob>(ads, "revmob").appIds.Keys);
        ads.Init("android-id", "ios-id");
        Assert.Equal(2, Get<RevMob>(ads, "revmob").appIds.Count);

        // Loading raises AdDidReceive at once, while showing the loaded ad defers AdDisplayed to
        // the next frame and a further frame adds nothing.
        ads.LoadFullScreenAd();
        Assert.Equal(new[] { RevMobUtils.Event_AdDidReceive }, events);
        ads.ShowLoadedFullScreenAd();
        Assert.Single(events);
        Host.Step();
        Assert.Equal(RevMobUtils.Event_AdDisplayed, events[1]);
        Host.Step();
        Assert.Equal(2, events.Count);

        // The delayed show fires after one second: nothing at 0.9 s, the display event by 1.1 s.
        ads.ShowFullScreenAd(1f);
        Host.Run(0.9f);
        Assert.Equal(2, events.Count);
        Host.Run(0.2f);
        Assert.Contains("Open FullScreen AD", ads.outputMessages);
        Assert.Equal(3, events.Count);

        // RemoveAd raises UserClosedTheAd; calling it again raises no second event.
        ads.RemoveAd();
        Assert.Equal(RevMobUtils.Event_UserClosedTheAd, events[3]);
        ads.RemoveAd();
        Assert.Equal(4, events.Count);
    }

    [Fact]
    public void ToSecondsKeepsOneDecimal()
    {
        // Three decimals come out as one, and whole or half values drop any trailing ".0".
        Assert.Equal("3.1s", RevMobUtils.ToSeconds(3.14159f));
        Assert.Equal("5s", RevMobUtils.ToSeconds(5f));
        Assert.Equal("0.5s", RevMobUtils.ToSeconds(0.5f));
    }
}

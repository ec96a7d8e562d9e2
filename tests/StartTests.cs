/*
 * Runs the Loading scene with a SoundManager prefab registered. The first pass instantiates the
 * manager, starts every sound silently, creates the RevMob object and, after about a second, moves
 * to LANLATEC. Later passes go through Loading to the requested level, and ResetApplication
 * repeats the first-launch warm-up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstLaunchMakesSoundsPlaysThemSilentlyAndGoesToSplash()
    {
        SoundManagerPrefab();
        Host.Scene(LevelManager.LOADING, () => { MainCamera(); With<Loading>("Loading"); });
        Host.Load(LevelManager.LOADING);
        Host.Step();

        Assert.Equal("SoundManager(Clone)", SoundManager.Instance().name);
        Assert.Contains(SoundList.SFX.HIT, Played(0));
        Assert.Contains(SoundList.MUSIC.MENU, Played(0));
        Assert.NotNull(Get<RevMob>(RevMobUtils.Instance(), "revmob"));
        Host.Run(0.2f);
        // By 0.2 s all the warm-up sounds have stopped, but the scene is still Loading.
        Assert.DoesNotContain(played, s => s.isPlaying);
        Assert.Equal(LevelManager.LOADING, Application.loadedLevelName);
        Host.Run(1f);
        Assert.Equal(LevelManager.LANLATEC, Application.loadedLevelName);
    }

    [Fact]
    public void LaterPassLoadsTheLevelAskedForAndResetStartsOver()
    {
        SoundManagerPrefab();
        Host.Scene(LevelManager.LOADING, () => { MainCamera(); With<Loading>("Loading"); });
        Host.Load(LevelManager.LOADING);
        Host.Run(1.1f);

        // Passing true routes through Loading first; the requested level follows within 0.6 s.
        LevelManager.LoadLevel(LevelManager.RESULTADO, true);
        Host.Step();
        Assert.Equal(LevelManager.LOADING, Application.loadedLevelName);
        Host.Run(0.6f);
        Assert.Equal(LevelManager.RESULTADO, Application.loadedLevelName);

        Loading.ResetApplication();
        Host.Step();
        Host.Step();
        // The reset's warm-up plays HIT a second time.
        Assert.Equal(2, Played(0).Count(n => n == SoundList.SFX.HIT));
    }
}

// The start: does the engine host's part and no more. It says what the scenes Loading,
// SplashScreen and MainMenu hold and what Resources hold, loads Loading as Unity would, steps
// frames for a few seconds of game time and prints each scene loaded and each sound played.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>Every name in SoundList's class, single names and lists alike.</summary>
    static List<string> Names(Type list)
    {
        return GameUtils.GetAllVars(list).SelectMany(v => v.varValue is string[] ? (string[])v.varValue : new[] { v.varValue.ToString() }).Distinct().ToList();
    }

    public static GameObject Camera()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        return cam;
    }

    /// <summary>Resources: the sound manager prefab, holding a placeholder clip for every listed sound.</summary>
    public static void SoundManagerPrefab()
    {
        List<AudioClip> music = Names(typeof(SoundList.MUSIC)).Select(n => AudioClip.Create(n, 44100 * 60, 2, 44100, false)).ToList();
        List<AudioClip> sfx = Names(typeof(SoundList.SFX)).Select(n => AudioClip.Create(n, 44100, 1, 44100, false)).ToList();
        Host.Prefab("SoundManager", go =>
        {
            SoundManager manager = go.AddComponent<SoundManager>();
            manager.music = music;
            manager.sfx = sfx.Concat(music).ToList();
        });
    }

    static Texture2D Blank() { return new Texture2D(1, 1); }

    public static int Main()
    {
        Host.SceneLoaded = name => Console.WriteLine("[scene] " + name);
        Host.SoundPlayed = source => Console.WriteLine("[sound] " + source.clip.name + (source.volume == 0 ? " (silent)" : " at volume " + source.volume));

        SoundManagerPrefab();

        Host.Scene(LevelManager.LOADING, () =>
        {
            Camera();
            new GameObject("Loading").AddComponent<Loading>();
        });
        Host.Scene(LevelManager.LANLATEC, () =>
        {
            Camera();
            GameObject logo = new GameObject("Logo");
            logo.AddComponent<MeshRenderer>().material.mainTexture = Blank();
            SplashScreen splash = new GameObject("SplashScreen").AddComponent<SplashScreen>();
            splash.image = logo;
            splash.sceneToLoad = LevelManager.MAIN_MENU;
        });
        Host.Scene(LevelManager.MAIN_MENU, () =>
        {
            Camera();
            new GameObject("MainMenu").AddComponent<MainMenu>();
            new GameObject("Analytics").AddComponent<AnalyticsInitializer>();
            new GameObject("Quit").AddComponent<Quit>();
            GameObject logo = new GameObject("LogoMenu");
            Logo intro = logo.AddComponent<Logo>();
            intro.star1 = new GameObject("Star1");
            intro.star2 = new GameObject("Star2");
            intro.blackStar = new GameObject("BlackStar");
        });

        Host.Load(LevelManager.LOADING);
        Host.Run(8f);

        Console.WriteLine("Now in " + Application.loadedLevelName + ", music playing: " + SoundManager.Instance().bgmChannel.IsPlaying()
            + " (" + SoundManager.Instance().bgmChannel.audioTag + ")");
        return Application.loadedLevelName == LevelManager.MAIN_MENU && SoundManager.Instance().bgmChannel.IsPlaying() ? 0 : 1;
    }
}

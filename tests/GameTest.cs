using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, as a new run of the game would, and builds the objects
/// its scene would hold.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<AudioSource> played = new List<AudioSource>();
    readonly List<KeyValuePair<string, float>> heard = new List<KeyValuePair<string, float>>();

    static GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-prefs-" + Environment.ProcessId + ".txt"));
        Environment.SetEnvironmentVariable(WWW.HostSetting, null);
    }

    protected GameTest()
    {
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Environment.SetEnvironmentVariable(WWW.HostSetting, null);
        Host.Reset();
        Host.SoundPlayed = s => { played.Add(s); heard.Add(new KeyValuePair<string, float>(s.clip.name, s.volume)); };
        UnityEngine.Random.seed = 7;
        SetStatic(typeof(Loading), "firstTime", true);
        SetStatic(typeof(HowToPlay), "hasShown", false);
    }

    public void Dispose() { Host.Reset(); }

    protected static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
    }

    protected static T Get<T>(object obj, string field)
    {
        for (Type t = obj.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return (T)f.GetValue(obj);
        }
        throw new ArgumentException(field);
    }

    /// <summary>The sounds that began at this volume.</summary>
    protected List<string> Played(float volume) { return heard.Where(s => s.Value == volume).Select(s => s.Key).ToList(); }

    /// <summary>Builds the objects into a scene and loads it, so they wake after all are made.</summary>
    protected static void Scene(Action build)
    {
        Host.Scene("Test", build);
        Host.Load("Test");
    }

    /// <summary>The unlock values that MainMenu makes, which later scenes read after it is gone.</summary>
    protected static void FromMainMenu() { Scene(() => { MainCamera(); With<Valoresoutfit>("DESBLOQUEIO"); }); }

    protected static void NothingThrown() { Assert.DoesNotContain(Host.log, line => line.Contains("Exception")); }

    protected static GameObject MainCamera() { return Program.Camera(); }

    protected static GameObject Box(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<BoxCollider>();
        go.AddComponent<MeshRenderer>();
        go.transform.position = position;
        return go;
    }

    protected static T With<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

    protected static SpriteText Text(string name) { return With<SpriteText>(name); }

    /// <summary>The SoundManager prefab in Resources, as the start holds it.</summary>
    protected static void SoundManagerPrefab() { Program.SoundManagerPrefab(); }

    /// <summary>Makes the sound manager from the prefab once, as Loading does on the first launch.</summary>
    protected static SoundManager Sounds()
    {
        if (Resources.Load("SoundManager") == null) SoundManagerPrefab();
        if (GameObject.Find("SoundManager(Clone)") == null) UnityEngine.Object.Instantiate(Resources.Load("SoundManager"));
        return SoundManager.Instance();
    }

    /// <summary>The MaterialsForChange prefab in Resources, with six costumes and the pixel one.</summary>
    protected static void MaterialsPrefab()
    {
        Host.Prefab("MaterialsForChange", go =>
        {
            MaterialsForChange m = go.AddComponent<MaterialsForChange>();
            m.materials = Enumerable.Range(0, 6).Select(i => new Material(Shader.Find("Diffuse")) { name = "m" + i }).ToArray();
            m.secretMaterial = new Material(Shader.Find("Diffuse")) { name = "pixel" };
        });
    }

    /// <summary>Presses and releases the mouse over the object, as a finger tap would.</summary>
    protected static void Tap(GameObject target)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(target.transform.position);
        Host.Mouse(true, p);
        Host.Step();
        Host.Mouse(false, p);
        Host.Step();
    }

    /// <summary>Steps frames until the condition holds, letting real time pass for the network.</summary>
    protected static bool StepUntil(Func<bool> condition, float seconds = 5)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < end)
        {
            Host.Step();
            if (condition()) return true;
            System.Threading.Thread.Sleep(5);
        }
        return false;
    }
}

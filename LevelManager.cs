using UnityEngine;

/// <summary>
/// Holds the scene names and loads scenes, detaching the sound manager first. A preload request
/// goes through the Loading scene, which later loads the stored target itself.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static string MAIN_MENU = "MainMenu";
    public static string LOADING = "Loading";
    public static string INTRO = "Intro";
    public static string OUTFITS = "Outfits";
    public static string RANKING = "Ranking";
    public static string LANLATEC = "SplashScreen";
    public static string RESULTADO = "Resultado";
    public static string IN_GAME = "InGame";

    public static void LoadLevel(string name,bool preLoad)
    {

        // The sound manager is detached before every load, so it is handled the same way on each
        // scene change.
        SoundManager.Instance().DeAttach();
        
        string levelName = name;

        if ( preLoad )
        {
            // Loads the Loading scene instead and leaves the real target in Loading.levelToLoad
            // for that scene's delayed async load.
            levelName = "Loading";
            Loading.levelToLoad = name;
        }

        Application.LoadLevel(levelName);
    }

    public static void LoadLevel(string name)
    {
        LoadLevel(name,false);
    }

    /// <summary>
    /// Loads the scene directly and asynchronously, without going through the Loading scene.
    /// </summary>
    public static void LoadLevelAsync(string name)
    {
        SoundManager.Instance().DeAttach();
        Application.LoadLevelAsync(name);
    }

    public static string loadedLevel
    {
        get
        {
            return Application.loadedLevelName;
        }
    }
}

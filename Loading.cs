using UnityEngine;

/// <summary>
/// Runs in the Loading scene and, after a short delay, asynchronously loads the scene stored in
/// levelToLoad. The first time it runs in the app, it also creates the sound manager and sets the
/// splash screen as the target. It then plays every listed sound at volume 0 and stops them all 0.1
/// seconds later.
/// </summary>
public class Loading : MonoBehaviour
{

    public enum SCENE_TYPE
    {
        TO_START,TO_RESULTADO,TO_OUTFIT,TO_GAME
    }

    /// <summary>
    /// Static, so a target set by LevelManager before the scene change survives into this scene. It
    /// is never cleared here, so a later visit reloads the same target unless something sets a new
    /// one.
    /// </summary>
    public static string levelToLoad = string.Empty; 

    public SCENE_TYPE type;

    private static bool firstTime = true;

    void TrocaCena()
    {
        // An empty target means there is nowhere to go, so the scene stays here.
        if (levelToLoad != string.Empty)
        {
            LevelManager.LoadLevelAsync(levelToLoad);
		}
    }

    /// <summary>
    /// Setting firstTime again makes the reloaded Loading scene repeat the first-run setup.
    /// </summary>
    public static void ResetApplication()
    {
        firstTime = true;
        Application.LoadLevel("Loading");
    }

    void IntroAction()
    {
        RevMobUtils.Instance().Init("REVMOB_APP_ID_1","REVMOB_APP_ID_2");

        // Both sound lists are read by reflection from instances of the two SoundList classes,
        // using each field's value as a clip name.
        var sfx = GameUtils.GetAllVars(typeof(SoundList.SFX));
        var music = GameUtils.GetAllVars(typeof(SoundList.MUSIC));

        for (int i = 0; i < sfx.Count; i++)
        {
            string name = sfx[i].varValue.ToString();

            SoundManager.Instance().PlaySFX(name,0);
        }

        for (int i = 0; i < music.Count; i++)
        {
            string name = music[i].varValue.ToString();

            // The music names also go through PlaySFX at volume 0, the same as the effects.
            SoundManager.Instance().PlaySFX(name, 0);
        }

        Invoke("StopAllSounds",.1f);
    }

    void StopAllSounds()
    {
        SoundManager.Instance().StopAllSounds();
    }

    void Start()
    {
        // The delay is scheduled before levelToLoad is set below. This is fine, because TrocaCena
        // reads it only when the delay ends: 1 second on first run, 0.5 seconds after.
        Invoke("TrocaCena", firstTime ? 1f : .5f);
		
        if (firstTime)
        {
			// The sound manager must exist before IntroAction calls it, so it is created first.
			Instantiate(Resources.Load("SoundManager"));
			
			levelToLoad = "SplashScreen";
            IntroAction();
            firstTime = false;
        }
    }	
	
}

/*
 * Sets up the main menu scene. Awake stores this as the static instance; Start resets the
 * how-to-play state, initialises the ranking service, starts the menu music and creates a
 * DESBLOQUEIO object carrying a Valoresoutfit component.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
    private const bool SHEET_MODE = false;
    private static MainMenu _instance = null;

    void Awake(){
        _instance = this;
    }

    public static MainMenu Instance(){
        return _instance;
    }
    
    void Start () {
        HowToPlay.Reset();

        RankingManager.Instance().Init("YOUR_RANKING_APP_ID");

        // Music restarts only if nothing is playing or the current track is not tagged mainmenu,
        // so it continues across scenes that share that tag.
        if(!SoundManager.Instance().bgmChannel.IsPlaying() || SoundManager.Instance().bgmChannel.audioTag != "mainmenu"){
            SoundManager.Instance().PlayBGM("BullyBunny - Menu").audioTag = "mainmenu";
        }

        GameObject gObj = new GameObject("DESBLOQUEIO");
        gObj.AddComponent("Valoresoutfit");
    }

    void OnEraseTable( System.Collections.Generic.List<RankingData> list ){
        Debug.Log("Table erased");
    }

    void OnError(){
        Debug.LogError("No connection found...");
    }

    void Update () {
    }

    /// <summary>
    /// Writes fixed values into the saved progress keys and then resets the application.
    /// </summary>
    void AtivaSheet () {
        PlayerPrefs.SetInt("dist_", 65020);
        PlayerPrefs.SetInt("distSoma_", 65020);
        PlayerPrefs.SetInt("papelSoma_", 1008);
        PlayerPrefs.SetInt("papelSoma2_", 1008);
        PlayerPrefs.SetInt("idMaterial_", 0);

        Loading.ResetApplication();
    }
}

using UnityEngine;

/// <summary>
/// Sets up a play session when the level starts and exposes the scene through a static instance.
/// Start resets ads and the level pieces, picks a music pair by gray mode, and starts the normal
/// background track. The faster track stays stored until PlayFastMusic switches to it.
/// </summary>
public class InGameScene : MonoBehaviour
{
    private static InGameScene _instance = null;
    public static InGameScene Instance()
    {
        return _instance;
    }

    public Personagem personagem;
    public GameObject levelInicial;

    private string musicaFundo, musicaFundoRapida;
    private bool activateSecoundSound;

    void Awake()
    {
        // Other scripts reach the character and the music switch through this instance, so it is
        // set in Awake, before any Start uses it.
        _instance = this;
    }

    void Start()
    {
        RevMobUtils.Instance().RemoveAd();
        // The full-screen ad loads here so it is ready when the damage state asks to show it a few
        // seconds into a death.
        RevMobUtils.Instance().LoadFullScreenAd();

        CollidersManager.Instance().AddAllChilds(levelInicial);

        Water.ResetPosition();
        // Positions are reset before the first pieces are added: 8 water pieces and 2 tunnels.
        Water.AddWater(8);

        Tunel.ResetPosition();
        Tunel.AddTunel(2);

        bool isGray = Save.Instance().GetIDMaterial() == 4;

        // Index 0 is the normal track and index 1 the fast track for the chosen mode.
        string[] _tempMusics = SoundList.MUSIC.GetInGameMusic(isGray);
        musicaFundo = _tempMusics[0];
        musicaFundoRapida = _tempMusics[1];

        SoundManager.Instance().StopAllSounds();
        SoundManager.Instance().PlayBGM(musicaFundo);

        MaterialsForChange.Instance().InitToGame();

        GameObject particleAttack = FakeResources.Instantiate("Particles/Attack");

        // The attack particle is created once at level start and parked far from the play area.
        particleAttack.transform.position = new Vector3(90000, 90000, 90000);
    }

    public void PlayFastMusic()
    {
        SoundManager.Instance().PlayBGM(musicaFundoRapida);
    }
}

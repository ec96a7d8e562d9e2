/*
 * Connects the SFX and BGM volume bars to the save data. While a bar is dragged its percentage is
 * saved with the second argument false, and when the drag completes it is saved with true. After
 * each save the volumes are reapplied through AudioSourceController.
 */
using UnityEngine;

public class OptionsScreen : MonoBehaviour {
    public BarSFXBGM sfx;
    public BarSFXBGM bmg;

    private float sfxVol;
    private float bgmVol;
    public AudioSource somFundo;
	
    void Start () {
        // Only a height-to-width ratio exactly equal to 1.3333334f, such as a height of 1024 over
        // a width of 768, keeps scale 1; every other screen gets 0.8.
        float thepart = ((Screen.height * 1f) / (Screen.width * 1f));
        float theValue = (thepart == 1.3333334f) ? 1f : 0.8f;
        gameObject.transform.localScale = new Vector3(theValue, theValue, 1);

        sfx.AddEventListener("ON_MOVE", OnMoveBar);
        bmg.AddEventListener("ON_MOVE", OnMoveBar);

        sfx.AddEventListener("ON_COMPLETE", OnComplete);
        bmg.AddEventListener("ON_COMPLETE", OnComplete);
    }

    void OnComplete(ReloadEvent e){
        // The cast assumes that only BarSFXBGM objects send these events.
        BarSFXBGM bar = (BarSFXBGM)e.target;
        if(bar.type == BarSFXBGM.BAR_TYPE.SFX_BAR){
            Save.Instance().SetSFXValue(bar.GetPorcentagem(), true);
        }
        else if(bar.type == BarSFXBGM.BAR_TYPE.BGM_BAR){
            Save.Instance().SetBGMValue(bar.GetPorcentagem(), true);
        }

        AudioSourceController.UpdateVolume();
    }

    void OnMoveBar(ReloadEvent e){
        BarSFXBGM bar = (BarSFXBGM)e.target;
        float porc = bar.GetPorcentagem();

        if(bar.type == BarSFXBGM.BAR_TYPE.SFX_BAR){
            sfxVol = porc;
            Save.Instance().SetSFXValue(sfxVol, false);
        }
        else if(bar.type == BarSFXBGM.BAR_TYPE.BGM_BAR){
            bgmVol = porc;
            Save.Instance().SetBGMValue(bgmVol, false);
        }

        AudioSourceController.UpdateVolume();
    }
}

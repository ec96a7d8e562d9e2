/*
 * Base class for menu buttons; on Awake it loads five button sound clips from Resources into
 * protected fields for subclasses.
 */
using UnityEngine;

public class ButtonsDefault : MonoBehaviour{
    protected AudioClip soundPress;
    protected AudioClip soundRelease;
    protected AudioClip soundDisable;
    protected AudioClip soundNext;
    protected AudioClip soundBad;

    /// <summary>
    /// Resources.Load returns null for a path with no asset, and the cast then stores null in that
    /// field.
    /// </summary>
    void Awake(){
        soundPress = (AudioClip)Resources.Load("SFX/Botoes/Botao Estrela - Single/Botao Estrela 03");
        soundRelease = (AudioClip)Resources.Load("SFX/Botoes/Botao Estrela - Single/Botao Estrela 03");
        soundDisable = (AudioClip)Resources.Load("SFX/Botoes/Feedback Negativo/Botao de Feedback 01");
        soundNext = (AudioClip)Resources.Load("SFX/Botoes/Botao Next/Next 01");
        soundBad = (AudioClip)Resources.Load("SFX/Botoes/Botao Estrela - Single/Botao Estrela 01");
    }
}

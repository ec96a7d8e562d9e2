using UnityEngine;

/// <summary>
/// Loads button clips from Resources in Awake; a missing path leaves that field null.
/// </summary>
public class ButtonsDefault : MonoBehaviour{
    protected AudioClip soundPress;
    protected AudioClip soundRelease;
    protected AudioClip soundDisable;
    protected AudioClip soundNext;
    protected AudioClip soundBad;

    void Awake(){
        Object som1 = Resources.Load("SFX/Botoes/Botao Estrela - Single/Botao Estrela 03");
        Object som2 = Resources.Load("SFX/Botoes/Botao Estrela - Single/Botao Estrela 03");
        Object som3 = Resources.Load("SFX/Botoes/Botao Estrela - Single/Botao Estrela 01");
        Object som4 = Resources.Load("SFX/Botoes/Feedback Negativo/Botao de Feedback 01");
        Object som5 = Resources.Load("SFX/Botoes/Botao Next/Next 01");

        soundPress = (AudioClip)som1;
        // Press and release share the same clip path.
        soundRelease = (AudioClip)som2;
        soundDisable = (AudioClip)som4;
        soundNext = (AudioClip)som5;
        soundBad = (AudioClip)som3;
    }
}

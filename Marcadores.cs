/*
 * Shows either the saved distance with an m suffix or the saved paper total on this object's
 * SpriteText, depending on its flags; Atualiza shows zero instead.
 */
using UnityEngine;

public class Marcadores : MonoBehaviour {
    public bool distancia;
    public bool papel;
    private int distanciaValue;
    private int papelValue;
	
	void Start () {
        distanciaValue = Save.Instance().LoadSave();
        papelValue = Save.Instance().LoadPapelSomaSave();

        if(distancia){
            gameObject.GetComponent<SpriteText>().Text = distanciaValue + "m";
        }

        // If both flags are set, the paper value is what stays because it is written last.
        if(papel){
            gameObject.GetComponent<SpriteText>().Text = papelValue.ToString();
        }

    }

    public void Atualiza(){
        if(distancia){
            gameObject.GetComponent<SpriteText>().Text = 0 + "m";
        }

        if(papel){
            gameObject.GetComponent<SpriteText>().Text = "0";
        }
    }
}

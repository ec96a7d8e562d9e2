/*
 * Draws an immediate-mode GUI menu box showing the best distance, loaded once in Start, and a
 * points field. Its buttons load the game scene, reset saved data or quit the application.
 */
using UnityEngine;

public class Button : MonoBehaviour {
    private int distancia;
    private int ponto;

    void Start(){
        distancia = Save.Instance().LoadSave();
    }

    void OnGUI(){
        GUI.Box(new Rect(210f, 30f, 200f, 290f), "Frota Game");

        GUI.TextField(new Rect(230f, 120f, 160f, 40f), "Max Distancia : " + distancia);
        GUI.TextField(new Rect(230f, 170f, 160f, 40f), "Max Pontos : " + ponto);

        if(GUI.Button(new Rect(230f, 70f, 160f, 40f), "Start")){
            LevelManager.LoadLevel(LevelManager.IN_GAME);
        }
        if(GUI.Button(new Rect(230f, 220f, 160f, 40f), "Reset")){
            Save.Instance().ResetDefined();
        }
        if(GUI.Button(new Rect(230f, 270f, 160f, 40f), "Exit")){
            Application.Quit();
        }
    }
}

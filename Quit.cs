/*
 * Quits the application whenever the Escape key is pressed.
 */
using UnityEngine;

public class Quit : MonoBehaviour {

    void Update () {
        if(Input.GetKeyDown (KeyCode.Escape)){
            Application.Quit();
            Debug.LogWarning("Saiu do jogo");
        }
    }
}

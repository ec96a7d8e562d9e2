/*
 * Finds the scene object named Frota at start and keeps a reference to it.
 */
using UnityEngine;

public class Roda : MonoBehaviour {

    private GameObject personagem;
    private float  delayToStart;
   
	void Start () {
        personagem = GameObject.Find("Frota");

    }
}

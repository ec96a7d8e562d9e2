/*
 * Starts the score screen's background music and calls MaterialsForChange.InitToGame on start.
 */
using UnityEngine;

public class ResultadoScreen : MonoBehaviour {
	// Use this for initialization
	
	
	void Start () {
		
		SoundManager.Instance().PlayBGM("BullyBunny - Score");		
		MaterialsForChange.Instance().InitToGame();
		
	}
}

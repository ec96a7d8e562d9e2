using UnityEngine;

public class ResultadoScreen : MonoBehaviour {
	// Use this for initialization
	
	public ResultadoScreen()
	{
	}
	
	
	void Start () {
		
		SoundManager.Instance().PlayBGM("BullyBunny - Score");		
		MaterialsForChange.Instance().InitToGame();
		
	}
}

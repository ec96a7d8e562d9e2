/*
 * Counts paper pickups on a singleton set in Awake, adding 100 points to Pontos for each pickup.
 */
using UnityEngine;

public class ContadorPapel : MonoBehaviour {
	public int quantPapel;

	private static ContadorPapel instance;
	public static ContadorPapel Instance() {
		return instance;
	}
	
	void Awake() {
		instance = this;
	}
	
	public void AdicionaPapel(){
		quantPapel ++;
		Pontos.Instance().pontos += 100;
		Debug.LogWarning("papel = "+quantPapel);
		
	}

}

/*
 * Hides the vapor until the distance action at 35 fires, then shows it and plays its sound.
 */
using UnityEngine;

public class Vapor : DistanceAction {
	public GameObject vapor;

	void Start () {
		vapor.SetActive( false );
		InitDistanceActions( new float[] {35}, new ActionMethod[] { AtivaVapor } );
	}
	
	void AtivaVapor () {
		vapor.SetActive( true );

		SoundManager.Instance().PlaySFX( "Vapor do Cano 01", this.gameObject );
	}
}

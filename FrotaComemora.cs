/*
 * Plays Comemora at start when LoadSave equals the saved popup distance, then switches once to
 * IdleFinal when no animation is playing.
 */
using UnityEngine;

public class FrotaComemora : MonoBehaviour {

	bool idleFinalAtivo;

	void Start () {
		
		idleFinalAtivo = false;

		if(Save.Instance().LoadSave() == Save.Instance().LoadDistanciaSavePopUp())
		{
			animation.Play("Comemora");
		}
	}
	
	void Update () {
		
		if(!this.animation.isPlaying && !this.idleFinalAtivo)
		{
			animation.Play("IdleFinal");
			this.idleFinalAtivo = true;
		}
	}
}

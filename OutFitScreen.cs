/*
 * Sets up the outfit screen: initializes MaterialsForChange, creates the Valoresoutfit object and
 * shows the saved outfit's name. It updates the name when RotateFrota dispatches TROCAPORPIXEL.
 */
using UnityEngine;

public class OutFitScreen : MonoBehaviour {
	public SpriteText nomeBully;
	public RotateFrota rotateFrota;
	
	// Use this for initialization
	void Start () {
		MaterialsForChange.Instance().Init();
		GameObject desbloqueio = new GameObject("DESBLOQUEIO");
		desbloqueio.AddComponent<Valoresoutfit>();
		
		nomeBully.Text = Valoresoutfit.Instance().GetAtualName(Save.Instance().LoadIdMaterial());
		
		rotateFrota.AddEventListener(RotateFrota.TROCAPORPIXEL, OnChangeNamePixel);
	}
	
	void OnChangeNamePixel(ReloadEvent e){
		nomeBully.Text = Valoresoutfit.Instance().GetAtualName(Save.Instance().GetIDMaterial());
	}
}

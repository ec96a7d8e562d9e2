/*
 * Fills the highScore text from Save.LoadSave once when the popup starts.
 */
using UnityEngine;

public class PopUpSubmit : MonoBehaviour {

	public SpriteText highScore;
	public SpriteText inputName;

	// Use this for initialization
	void Start () {
		highScore.Text = Save.Instance().LoadSave().ToString();
	}
}

/*
 * Singleton that shows either a blue star or a plain star. It shows the blue one while
 * MaterialsForChange.colorButtonStart is true, which SetMaterialByID sets for a locked outfit.
 */
using UnityEngine;

public class DoneOutfit : MonoBehaviour {
	
	public GameObject blueStar;
	public GameObject star;
	private static DoneOutfit instance;
	
	public static DoneOutfit Instance(){
		return instance;
	}
	
	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {

		Invoke("ButtonOutfitColor",0.01f);
		
	}
	
	public void ButtonOutfitColor() {
		if(blueStar != null){
			if(MaterialsForChange.Instance().colorButtonStart == true){
				blueStar.SetActive(true);
				star.SetActive(false);
			}else{
				blueStar.SetActive(false);
				star.SetActive(true);
			}
		}
	}
	
}

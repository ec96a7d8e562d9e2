using UnityEngine;

/// <summary>
/// Swaps this object's main texture for the gray star texture when saved material id 4 is active.
/// </summary>
public class GreyStar : MonoBehaviour {


    public Texture starGray;
	// Use this for initialization
	void Start () {
        int idMaterial = Save.Instance().GetIDMaterial();

        if(idMaterial == 4)
            renderer.material.mainTexture = starGray;
    }
}

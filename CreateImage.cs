/*
 * Loads imageBytes into a texture at Awake and, if that works, adds a SplashScreenSprite to this
 * object set up with the inspector scale, rotation and sizing fields.
 */
using UnityEngine;
using LanlaTec;

public class CreateImage : MonoBehaviour {

	public TextAsset imageBytes;
	public bool pixelPerfect;
	public Vector3 scale = new Vector3(1,1,1);
	public Vector3 rotation = Vector3.zero;
	public int workingWidth = 480;
	
	Texture2D texture;
	
	void Awake () {
		
		texture = Content.LoadBytesAsTexture(imageBytes);	

		// A null texture leaves the object with no SplashScreenSprite.
		if(texture == null)		{			
			return;
		}

		SplashScreenSprite sp = gameObject.AddComponent<SplashScreenSprite>();
		
		sp.transform.localScale = scale;
		sp.transform.localEulerAngles = rotation;
		
		sp.pixelPerfect = pixelPerfect;
		
		if(!pixelPerfect)
			sp.workingWidth = workingWidth;
		
		sp.previewImage = texture;
		
	}
}

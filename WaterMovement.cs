/*
 * Scrolls the material's main texture by movX, movY per second; the component removes itself
 * without high resolution.
 */
using UnityEngine;

public class WaterMovement : MonoBehaviour {
	public Material mat;
	public float movX;
	public float movY;

	void Awake () {
		if ( !TextureManager.highResolution ) {
			Destroy( this );
		}
	}

	void FixedUpdate () {
		float xMov = Time.time * movX;
		float yMov = Time.time * movY;
		mat.SetTextureOffset( "_MainTex", new Vector2( xMov, yMov ) );
	}
}

/*
 * Scrolls the main texture offset by movX and movY units per second of game time.
 */
using UnityEngine;

public class NewRecordMaterial : MonoBehaviour {
	
	public float movX;
	public float movY;

	void FixedUpdate () {
		var offsetX = Time.time * movX;
		var offsetY = Time.time * movY;
		gameObject.renderer.material.SetTextureOffset ("_MainTex", new Vector2(offsetX, offsetY));
	}
}

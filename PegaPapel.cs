/*
 * Logs the name of any object whose collider hits this one.
 */
using UnityEngine;

public class PegaPapel : MonoBehaviour {
	
	void OnCollisionEnter(Collision other){
		Debug.Log(other.collider.gameObject.name);
	}
	
}

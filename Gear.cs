/*
 * Spins the object about z at velRotation degrees per second; for example, 90 adds 1.8 per 0.02 s
 * step.
 */
using UnityEngine;

public class Gear : MonoBehaviour {
	public float velRotation;
	
	float rotation = 0;

	// Use this for initialization
	public void Start () {
	
	}
	
	void FixedUpdate () {
		rotation += velRotation * Time.fixedDeltaTime;
		gameObject.transform.eulerAngles = new Vector3(0,0,rotation);
	}
}

using UnityEngine;

public class StarLookAt : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Turns the object's forward axis toward the main camera every frame.
		gameObject.transform.LookAt(Camera.mainCamera.transform);
	}
}

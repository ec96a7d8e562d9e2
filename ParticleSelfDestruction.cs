/*
 * Destroys its own game object timeDestroy seconds after Start.
 */
using UnityEngine;

public class ParticleSelfDestruction : MonoBehaviour {
	
	public float timeDestroy;
	
	void Start(){
		Invoke("DestroyParticle", timeDestroy);
	}
	
	void DestroyParticle(){
		Destroy(this.gameObject);
	}
}

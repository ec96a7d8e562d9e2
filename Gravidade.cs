using UnityEngine;

/// <summary>
/// Moves the object with a hand-made gravity in FixedUpdate and stops it while it stays inside a
/// trigger tagged "flor". The speed falls each physics step, and the vertical offset builds up from
/// that speed. Translate then moves the object by the whole offset every step.
/// </summary>
public class Gravidade : MonoBehaviour {
	
	public  float gravidade = 2f;
	public static float range = 1000f;
	
	private float  velocidade;
	
	[HideInInspector]
	public bool flor;
	
	private Vector3 position;
	
	public GameObject [] canos;
	private GameObject cano;
	public static Gravidade instance;
	
	/// <summary>
	/// Returns the same static reference that Awake stores, so it is null until an instance has
	/// woken.
	/// </summary>
	private static Gravidade Instance () {
		return instance;
	}
	
	void Awake () {
		instance = this;
	}
	
	void Start () {
		position = new Vector3 (0,0,0);
	}
	
	void FixedUpdate () {
		// The offset is a running sum of speeds, so the step grows each time. With gravidade 2 and
		// a 0.02 s step, the speed drops 0.04 per step, and the moves are 0, -0.04, -0.12 and so
		// on.
		position.y += velocidade;
		transform.Translate(position);
		
		if(!flor){
			velocidade -= gravidade*Time.fixedDeltaTime ;
			Debug.LogWarning("velocidade gravity = "+velocidade );
		}else{
			
		}
	}
	
	
	/// <summary>
	/// Touching a flor zeroes the speed and the accumulated offset, and stops gravity until the
	/// trigger is left.
	/// </summary>
	void OnTriggerStay (Collider other) {
		if (other.gameObject.tag == "flor"){
			// Multiplying by zero still gives 0, so the speed is simply reset.
			velocidade = 0*Time.deltaTime;
			position.y = 0;
			Debug.LogWarning ("colidiu com o cano");
			flor = true;
		}
	}
	
	void OnTriggerExit (Collider other) {
		if (other.gameObject.tag == "flor"){
			// Clearing the flag lets FixedUpdate apply gravity again from the zeroed speed.
			flor = false;
		}
	}

}

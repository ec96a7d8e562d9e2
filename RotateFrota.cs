/*
 * Lets a finger drag the character around its vertical axis and spins it after a fast release.
 * Update either follows the tracked finger, which is picked by a raycast against colliderRotacao,
 * or on release measures swipe speed and starts an iTween spin. The fifth fast spin before a tween
 * completes, on an unlocked outfit, switches to the secret material and dispatches TROCAPORPIXEL.
 */
using UnityEngine;
using System.Collections;

public class RotateFrota : EventListener {
	public const string TROCAPORPIXEL = "TROCAPORPIXEL";
	
	public BoxCollider colliderRotacao;
	/// <summary>
	/// -666 means no finger is being tracked.
	/// </summary>
	private int dedoID = -666;
	
	private float iniPosition;
	
	private float diff;
	private float diff2;
	private float tempoSegurando;
	private float iniPositionDedo;
	
	private int countRotation;
	
	public AudioClip somGiro;

	// Use this for initialization
	void Start () {
		dedoID = -666;
		countRotation = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(dedoID != -666){
			Dedo dedos = SimpleTouchManager.GetDedoByID(dedoID);
			if(dedos == null){
				dedoID = -666;
				// Horizontal distance divided by hold time; for example, 300 units in 0.1 s gives
				// 3000, which is above the 2300 threshold.
				float diffSpeed = Mathf.Abs(diff2) / tempoSegurando;
				
				if(diffSpeed > 2300){
					// Sign of the swipe, +1 or -1.
					int rotDirection = (int) (diff2 / Mathf.Abs(diff2));
					
					if(rotDirection != 0) {
						iTween.Stop(gameObject);
						
						countRotation ++;
						if(countRotation == 5 && Valoresoutfit.Instance().VerificaAbilitado(Save.Instance().GetIDMaterial())) {
					
							// Maps the base index to its secret ID: 0 becomes 6666 and 3 becomes
							// 3000.
							int newID = MaterialsForChange.Instance().idMaterial == 0 ? 6666 : MaterialsForChange.Instance().idMaterial*1000;
							MaterialsForChange.Instance().SetMaterialByID(newID);
							DispatchEvent(new ReloadEvent(TROCAPORPIXEL));
						}
					
						Hashtable props = new Hashtable();
						props["from"] = transform.eulerAngles.y;
						// Ends seven full turns past 180 degrees in the swipe direction, that is
						// 2700 or -2340.
						props["to"] = 180 + ( 7 * 360 ) * rotDirection;
						props["time"] = 1f;
						props["easetype"] = iTween.EaseType.easeOutSine;
						props["onupdate"] = "OnTweenRotate";
						props["onupdatetarget"] = gameObject;
						props["oncomplete"] = "OnTweenRotateComplete";
						props["oncompletetarget"] = gameObject;
						iTween.ValueTo(gameObject, props);
						SoundManager.Instance().PlaySFX("Movimento Giro 03", 0.5f);
					}
				}
			}else{
				diff =  iniPosition - dedos.position.x;
				diff2 = iniPositionDedo - dedos.position.x;
				tempoSegurando += Time.deltaTime;
				gameObject.transform.eulerAngles = new Vector3(0, diff, 0);
			}
		
		}else if(SimpleTouchManager.touching){
			for(int i=0;i<SimpleTouchManager.dedos.Count;i++) {
				Ray r = Camera.mainCamera.ScreenPointToRay(SimpleTouchManager.dedos[i].position);
				RaycastHit hit;
				if(Physics.Raycast(r, out hit, 1000)){
					if(hit.collider == colliderRotacao){
						tempoSegurando = 0;
						diff2 = 0;
						dedoID = SimpleTouchManager.dedos[i].id;
						Dedo dedos = SimpleTouchManager.GetDedoByID(dedoID);
						// Stores finger x plus the current yaw, so yaw later equals this value
						// minus finger x and the drag continues without a jump.
						iniPosition =  dedos.position.x + gameObject.transform.eulerAngles.y;
						iniPositionDedo =  dedos.position.x;
						break;
					}
				}
			}
		}
	}
	
	void OnTweenRotateComplete(){
		countRotation = 0;
	}
	
	void OnTweenRotate(float v) {
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, v, transform.eulerAngles.z);
	}
}

/*
 * Runs the character through a level. Awake puts the camera at its start pose, plays the warm-up
 * animation and reads the saved record. Start schedules the camera tween and the stretching sound,
 * and stores the starting speed, impulse, gravity and position. FixedUpdate runs the countdown,
 * switches to the Run animation, turns z travel into totalPercorrido, places the record marker and
 * raises the difficulty. Update keeps the camera aimed while cameraRotacionando is set and
 * celebrates nearing the record. StartWalk hands movement to a FiniteStateMachine in StateRun.
 * Pontos reads totalPercorrido.
 */
using UnityEngine;
using System.Collections;

public class Personagem : MonoBehaviour
{
	public float velImpulso = 1f;
	public float velocidade;
	public float velocidadeNoPulo;
	public float impulso;
	public float velocidadeTroca;
	[HideInInspector]
	public float desaceleracaoGravidade = 0.1f;
	[HideInInspector]
	public bool subindo;
	[HideInInspector]
	public Vector3 positionPulo;
	[HideInInspector]
	public int totalPercorrido;
	[HideInInspector]
	public int ultimaMarcacao;
	[HideInInspector]
	public bool miss;
	[HideInInspector]
	public bool fastRun;
	[HideInInspector]
	public float velocidadeQueda = 2f;
	public float gravidadeTotal = -75;
	
	public GameObject animationMesh;
	public float wantPos;
	public GameObject estrela;
	public GameObject cabecaOsso;
	public GameObject rocket;
	public bool dead;
	public GameObject maoEsq;
	public GameObject maoDir;
	private float gravidadeInit;
	
	private float velocidadeInit;
	private float velImpulsoInit;
	private float impulsoInit;
	
	private bool ativaNewRecord;
	private bool isPlaySomRecord;
	private int recordPercorrido;
	
	
	private Vector3 AtualPosition;
	private Vector3 InitPosition;
	
	[HideInInspector]
	public int atualMaterialID;
	
	private bool contagemAtivo = true;
	private float contagemRegrassiva = 4.5f;
	private bool startGame;
	private int contagemInteira;
	public SpriteText contagem;
	
    private FiniteStateMachine fsm;
	
	private Vector3 initCameraPosition;
	private Vector3 initCameraRotation;

	private Vector3 middleCameraPosition;
	private Vector3 middleCameraRotation;
	
	private Vector3 endCameraPostion;
	private Vector3 endCameraRotation;
	
	public GameObject mainCamera;
	
	private bool cameraRotacionando;
	
	/// <summary>
	/// Locking and unlocking do nothing until StartWalk has found or added the state machine.
	/// </summary>
	public void TravaFSM(){
		if(fsm != null){
			fsm.locked = true;
		}
	}
	
	public void DestravaFSM(){
		if(fsm != null){
			fsm.locked = false;
		}		
	}
	
public AudioSourceController runSound;

	/// <summary>
	/// The reference is cleared after stopping, so a second call does nothing until runSound is
	/// assigned again.
	/// </summary>
	public void StopRunSound(){
		if(runSound != null){
			runSound.Stop();
			runSound = null;
		}
	}

	/// <summary>
	/// An existing FiniteStateMachine is looked up before one is added, so repeated calls reuse one
	/// component, unlock it and restart it with a fresh StateRun.
	/// </summary>
	public void StartWalk()
	{
		DestravaFSM();
		fsm = (FiniteStateMachine)gameObject.GetComponent("FiniteStateMachine");
		if(fsm == null) fsm = gameObject.AddComponent<FiniteStateMachine>();
		fsm.SetState(new StateRun());	
	}
	
	void Awake(){
		
		
		// The camera is set to the first pose at once, before CameraTween moves it toward the end
		// rotation.
		initCameraPosition = new Vector3(0, 2.51f, 10.32f);
		initCameraRotation = new Vector3(0, 180, 0);
		
	
		
		middleCameraPosition = new Vector3(-11.64f, 7.48f, 0);
		middleCameraRotation = new Vector3(26, 90, 0);
		
		endCameraPostion = new Vector3(0, 9.56f, -11.75f);
		endCameraRotation = new Vector3(28.357f, -360, 0);
		
		mainCamera.transform.localPosition = initCameraPosition;
		mainCamera.transform.localEulerAngles = initCameraRotation;
		
		animationMesh.animation.Play("Aquecendo");
		// The record is read once here, and Update compares the distance against this copy for the
		// whole run.
		recordPercorrido = Save.Instance().LoadSave();
	}
	
	/// <summary>
	/// The camera follows the iTween path named initPos for 1.5 s after a 0.5 s delay. The local
	/// rotation starts 0.25 s later, so it ends 0.25 s after the move. When the move completes,
	/// iTween calls CameraTweenFinal on this object.
	/// </summary>
	void CameraTween(){
		Hashtable props = new Hashtable();
		props["path"] = iTweenPath.GetPath("initPos");
		props["oncomplete"] = "CameraTweenFinal";
		props["oncompletetarget"] = gameObject;
		props["time"] = 1.5f;
		props["delay"] = 0.5f;
		
		props["easetype"] = iTween.EaseType.linear;
		iTween.MoveTo(mainCamera, props);
		
		
		Hashtable props2 = new Hashtable();
		props2["rotation"] = endCameraRotation;
		props2["time"] = 1.5f;
		props2["delay"] = 0.75f;
		props2["islocal"] = true;
		props2["easetype"] = iTween.EaseType.easeInOutSine;
		iTween.RotateTo(mainCamera, props2);
	}
	
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "final"){
			AddSequence.Instance().AddStage();
		}
	}
	
	public void SomInitAlongamento(){
		SoundManager.Instance().PlaySFX("Alongamento 01");
	}
	
	public void Start()
	{	
		// With this 1 s wait added to the tween's own delay, the camera starts moving 1.5 s after
		// Start.
		Invoke("CameraTween", 1f);
		
		atualMaterialID = Save.Instance().LoadIdMaterial();
		// These values are captured after the Inspector values are applied, and the ramp in
		// FixedUpdate scales its steps from them. Gravity is forced to -75 whatever the Inspector
		// holds.
		velocidadeInit = velocidade;
		velImpulsoInit = velImpulso;
		gravidadeTotal = -75;
		gravidadeInit = gravidadeTotal;
		impulsoInit = impulso;
		ultimaMarcacao = 0;
		Invoke("SomInitAlongamento", 0.1f);
		InitPosition = transform.position;
	}
	
	public void JumpValue(float altura){
		// Translate defaults to self space, so this moves along the character's local y axis.
		transform.Translate(new Vector3(0,altura,0));
	}
	
	private void TocaGritoNewRecord(){
		
		SoundManager.Instance().PlaySFX("YEAH SOUND", 2.0F);
	}
	
	public void Update(){
		
		if(cameraRotacionando)
			mainCamera.transform.LookAt(gameObject.transform);
		
		
		// Fires once, 5 units before the saved record, so the celebration starts just before the
		// record is passed. A record of 0 is never celebrated.
		if (isPlaySomRecord == false && totalPercorrido >= recordPercorrido-5 && recordPercorrido != 0){
			SoundManager.Instance().PlaySFX("High Score 04", 2.0f);
			Invoke("TocaGritoNewRecord",0.6f);
			
			GameObject fireWork = (GameObject)Instantiate(Resources.Load("Particles/NewRecord"));
			
			// This firework appears 10 units to one side, 13 up and 50 ahead. SecoundFireWork
			// places the second one 0.5 s later on the other side.
			GUICamera.ShowAtMain(fireWork, new Vector3(gameObject.transform.position.x+10, gameObject.transform.position.y+13, gameObject.transform.position.z+50),false);
			
			Invoke("SecoundFireWork", 0.5f);
			isPlaySomRecord = true;
		}
	}
	
	private void SecoundFireWork(){
		
		GameObject fireWork = (GameObject)Instantiate(Resources.Load("Particles/NewRecord"));
			
		GUICamera.ShowAtMain(fireWork, new Vector3(gameObject.transform.position.x-10, gameObject.transform.position.y+13, gameObject.transform.position.z+50),false);
	}
	
	private void DestroyFireWorks(GameObject obj){
		
		Destroy(obj);	
	}

	public void FixedUpdate()
	{
		if(contagemAtivo == true){
			// The countdown starts at 4.5 s. The run starts when the whole-second part reaches 0,
			// so after about 3.5 s.
			contagemRegrassiva -= Time.fixedDeltaTime;
			contagemInteira = (int) contagemRegrassiva;
			contagem.Text = contagemInteira.ToString();
		}
		
		if((int)contagemRegrassiva == 0 && contagemAtivo == true){
			// After the text is destroyed, contagemAtivo turning false stops the Text updates
			// above from touching it.
			Destroy(contagem.gameObject);	
			startGame = true;
			contagemAtivo = false;
		}
		
		if(startGame == true){
			animationMesh.animation.Play("Run");
			startGame = false;
		}
		
		AtualPosition = transform.position;
		// One distance unit is 5 world units along z from the start position.
		totalPercorrido = Mathf.FloorToInt((AtualPosition.z - InitPosition.z)/5);
		
		if(ativaNewRecord == false){ 
			// The record marker is placed once, at record*5 ahead, and only for records above 2.
			if(Save.Instance().LoadSave() > 2){
				GameObject record = (GameObject)Instantiate(Resources.Load("LevelEditor/NewRecord"));
				record.transform.position = new Vector3(16.8f, 236, transform.position.z + (Save.Instance().LoadSave()*5));
				ativaNewRecord = true;
			}
		}
		
		// Every 125 units after 50, if speed is under 2.1, everything speeds up and gravity gets
		// stronger. The gains shrink as speed rises. ultimaMarcacao stops this from running twice
		// at the same distance.
		if(totalPercorrido > 50 && totalPercorrido != ultimaMarcacao && totalPercorrido%125 == 0 && velocidade < 2.1f){
			velocidade += 0.05f;
			velocidadeNoPulo += 0.05f;
			velocidadeTroca += 0.05f;
			// Speed is already raised, so these steps divide by the new value. For example, if
			// velocidade becomes 1.5, gravidadeTotal goes from -75 to -80, since 75/1.5*0.1 is 5.
			// Abs makes impulso only grow, and makes velImpulso and gravity only fall.
			impulso += Mathf.Abs(impulsoInit/velocidade*0.1f);
			velImpulso -= Mathf.Abs(velImpulsoInit/velocidade*0.05f);
			
			gravidadeTotal -= Mathf.Abs(gravidadeInit/velocidade*0.1f);
			// Physics.gravity is global, so this change affects every rigidbody in the scene.
			Physics.gravity = new Vector3(0, gravidadeTotal, 0);
			ultimaMarcacao = totalPercorrido;
		}
	}
}

/*
 * Attack state: on entry it finds "papel"-tagged objects, swings left or right toward the nearest,
 * grabs the first within 10 units into a hand with on-screen effects, or shows a Miss effect and
 * destroys the nearest when it lies between 10 and 50 units. After 0.6 seconds Update switches to
 * StateRun, while FixedUpdate keeps moving the personagem forward and toward wantPos.
 */
using UnityEngine;

public class StateAttack : MyBaseState
{
	const float MIN_DISTANCE_TO_DIRECTLY_ATTACK = 50f;
	const float MIN_DISTANCE_TO_TAKE = 10f;
	Personagem personagem;
	float tempoFinish;
	/// <summary>
	/// Hides the static MyBaseState.elapsedTime list; this is the state's own timer.
	/// </summary>
	float elapsedTime = 0;
	GameObject[] papelCollider;
	AudioSourceController sound;

	public override void EnterState(FiniteStateMachine fsm)
	{
		base.EnterState(fsm);
		personagem = fsm.gameObject.GetComponent<Personagem>();
		Object[] bots = Object.FindObjectsOfType(typeof(Bot));
		papelCollider = GameObject.FindGameObjectsWithTag("papel");


		GameObject pegouPapel;
		GameObject nerdProx;
		bool pegou = false;
		float MIN_DISTANCE = CheckAttackSucessfully(papelCollider, out pegou, out nerdProx, out pegouPapel);
	
		Debug.Log("MIN DISTANCE = " + MIN_DISTANCE);

		if (MIN_DISTANCE < MIN_DISTANCE_TO_DIRECTLY_ATTACK) {
			// -1 swings left when the nearest object's parent is left of the personagem, otherwise
			// 1.
			int i = nerdProx.transform.position.x < personagem.transform.position.x ? -1 : 1; 
			Ataca(i,personagem.fastRun);
			// Nothing more is needed here, as a grab was already carried out inside
			// CheckAttackSucessfully.
			if(MIN_DISTANCE <= MIN_DISTANCE_TO_TAKE) {

			}

			else if(nerdProx != null) {
				DoMiss(nerdProx,pegouPapel);
			}
			
		}else{
			// With nothing within 50 units, the side is picked at random.
			int rand = Random.Range(0,100) < 50 ? -1 : 1;
			Ataca(rand,personagem.fastRun);
		}
		SoundManager.Instance().PlaySFX(SoundList.SFX.ATAQUE_VAZIO,1.1f);
	}

	private void Ataca(int direction,bool fast) {

		// fastRun adds a "2" suffix, for example "AtackEsq2".
		string att = (direction < 0 ? "AtackEsq" : "AtackDir");
		if (fast) {
			att+="2";
		}
		personagem = fsm.gameObject.GetComponent<Personagem>();

		personagem.animationMesh.animation.Play(att);
		tempoFinish = 0.6f;
		elapsedTime = 0;
	}
	

	private float CheckAttackSucessfully(GameObject[] papeis, out bool pegou,out GameObject nearNerd,out GameObject papelPego) {
		pegou = false;
		nearNerd = null;
		papelPego = null;
		// float.MaxValue comes back when no "papel" objects exist, which leads EnterState to the
		// random swing.
		float MIN_DISTANCE = float.MaxValue;
		for (int i = 0; i < papeis.Length; i++) {

			GameObject papelNoNerd = papeis[i];
			float dist = Vector3.Distance(papelNoNerd.transform.position,personagem.transform.position);
			if (dist < MIN_DISTANCE) {
				papelPego = papelNoNerd;
				nearNerd = papelNoNerd.transform.parent.gameObject;
				if(nearNerd==null)
					Debug.LogError("NERD NULL");
				MIN_DISTANCE = dist;
			}
			// The first object within 10 units is grabbed and the scan stops, so later entries are
			// not compared.
			if (dist <= MIN_DISTANCE_TO_TAKE) {
				ContadorPapel.Instance().AdicionaPapel();


				Debug.Log("Pegou Papel");
				GameObject papel = papelNoNerd;
				GameObject mao = personagem.maoDir;
				GameObject drop = FakeResources.Instantiate("Personagem/CoelhoNerd");
				GameObject attack = FakeResources.Instantiate("Particles/Attack");
				bool directionIsLeft = papel.transform.position.x < personagem.transform.position.x;
				if(directionIsLeft) {
					//girar papel
					papel.transform.localScale = new Vector3(papel.transform.localScale.x*-1,papel.transform.localScale.y,papel.transform.localScale.z);
					mao = personagem.maoEsq;
				}
				else {
					mao = personagem.maoDir;
				}

				// The drop clone is mirrored to face the grab side, placed at viewport x 0.3 or
				// 0.7, and destroyed after 1.2 seconds.
				drop.transform.localScale = new Vector3(directionIsLeft ? .2f : -.2f,.2f,1);
				GUICamera.Show(drop,new Vector2(directionIsLeft ? .3f : .7f,.2f));

				Vector3 pos = personagem.transform.position;
				pos.z -= 5;
				pos.y += 7;
				pos.x += directionIsLeft ? -3.5f : 3.5f;
				GUICamera.ShowAtMain(attack,pos,true);
				Object.Destroy(drop,1.2f);


			
				// Retagging and disabling its collider stop later FindGameObjectsWithTag("papel")
				// scans from finding the held object.
				papel.tag = "papelPego";
				papel.collider.enabled = false;
				papel.transform.parent = mao.transform;
				papel.transform.localPosition = Vector3.zero;

				papel.AddComponent<AmassaPapel>();

				pegou = true;
				return MIN_DISTANCE;
			}
		}
		return MIN_DISTANCE;

	}
    /// <summary>
    /// quando acerta o personagem errado
    /// </summary>
    private void DoMiss(GameObject nerd,GameObject papel)
    {
    	GameObject miss = FakeResources.Instantiate("Personagem/Miss");
    	miss.transform.parent = nerd.transform;
    	miss.transform.localPosition = new Vector3(0, 0, 0);
    	miss.transform.localScale = new Vector3(0, 0, 0);

        // Miss grows from zero scale to 0.3, with x negative when the nerd is mirrored, and rises
        // to local y 7 over one second before its destruction at 1.2 seconds.
        iTween.ScaleTo(miss, iTween.Hash("x", nerd.transform.localScale.x > 0 ? 0.3f : -0.3f, "y", 0.3f, "z", 0.3f, "islocal", true, "time", 1f));
        iTween.MoveTo(miss, iTween.Hash("y", 7, "islocal", true, "time", 1f));

        Object.Destroy(miss, 1.2f);
        Object.Destroy(papel);

    }

	public override void Update()
	{
		base.Update();
		elapsedTime += Time.deltaTime;
		if(elapsedTime > tempoFinish){
			fsm.SetState(new StateRun());
		}
	}

	public override void ExitState(State newState)
	{
		base.ExitState(newState);
		
	}
	
    public override void FixedUpdate()
    {
        base.FixedUpdate();

        // Movement goes on during the attack; x eases toward wantPos by
        // fixedDeltaTime*velocidadeTroca per step, so x 0, wantPos 12 and fraction 0.2 give 2.4.
        personagem.transform.Translate(new Vector3(0, 0, personagem.velocidade * Time.fixedDeltaTime * 50));
        float x = Mathf.Lerp(personagem.transform.localPosition.x, personagem.wantPos, Time.fixedDeltaTime * personagem.velocidadeTroca);
        personagem.transform.localPosition = new Vector3(x, personagem.transform.localPosition.y, personagem.transform.localPosition.z);
    }


	public override void OnTriggerExit(Collider other)
	{
		base.OnTriggerExit(other);		
	}

	public override void OnTriggerEnter(Collider other)
	{
		base.OnTriggerEnter(other);
		if(other.gameObject.tag == "papel"){
		}
	}

	public override void OnCollisionEnter(Collision other)
	{
		base.OnCollisionEnter(other);

		// Each tag is checked on its own; Agua passes true to StateDamage, Obstacle and Mochila
		// pass false.
		if(other.gameObject.tag == "Obstacle"){
			fsm.SetState(new StateDamage(false));
		}		
		if(other.gameObject.tag == "Agua"){
			fsm.SetState(new StateDamage(true));
		}
		if(other.gameObject.tag == "Mochila"){
			fsm.SetState(new StateDamage(false));
		}
	}
}

using UnityEngine;
using System.Collections;
/// <summary>
/// Runs the character's jump. EnterState starts an iTween value from impulso to 0 over velImpulso
/// seconds, sent to JumpValue on the character. FixedUpdate rises by a falling speed until that
/// speed reaches zero, then hands control back to the rigidbody's gravity. Meanwhile it moves the
/// character forward and eases it towards the target lane. Touching a flor ends the jump into
/// StateRun; obstacles, backpacks or water end it in StateDamage. The timer contador keeps the
/// start of the jump from ending it at once.
/// </summary>
public class StateJump : MyBaseState {

	private Personagem personagem;
    private bool isLerp;
    private float contador;
    private float contadorVel = 1f;

    private Vector3 personagemPosition;

    private void DeletaParticulaFumaca()
    {
        // Only a smoke child still attached to the character is found. It is unparented so it
        // stays behind, and it destroys itself after 0.2 seconds.
        Transform fumaca = personagem.gameObject.transform.Find("Fumaca");
        if (fumaca != null)
        {
            ParticleSelfDestruction p = fumaca.gameObject.AddComponent<ParticleSelfDestruction>();
            p.timeDestroy = .2f;
            fumaca.parent = null;
        }
    }

	public override void EnterState (FiniteStateMachine fsm) {

        base.EnterState(fsm);
        isLerp = true;
		personagem = fsm.gameObject.GetComponent<Personagem> ();
        personagem.StopRunSound();
		SoundManager.Instance().PlaySFX("Pulo 01",.3f);
        DeletaParticulaFumaca();
        // Stops any tween still running on the character before the jump tween starts on it.
        iTween.Stop(personagem.gameObject);

        if (!personagem.fastRun)
        {
            personagem.animationMesh.animation.Play("Jump");
            
        }
        else
        {
            personagem.animationMesh.animation.Play("Jump2");
        }

		personagem.subindo = true;

		// The jump offset restarts from zero for each jump.
		personagem.positionPulo = new Vector3 (0,0,0);

		personagem.rigidbody.useGravity = false;
		// The speed starts at 6 and falls 0.5 each physics step, so it reaches 0 after 12 steps.
		// At that point gravity takes over.
		personagem.desaceleracaoGravidade = 0.50f;
		personagem.velocidadeQueda = 6 ;
        contador = 0;
        personagemPosition = personagem.transform.position;
        Hashtable h = new Hashtable();
        h["from"] = personagem.impulso;
        h["to"] = 0;
        h["onupdate"] = "JumpValue";
        h["onupdatetarget"] = personagem.gameObject;
        h["time"] = personagem.velImpulso;
        h["easetype"] = iTween.EaseType.easeOutSine;

        iTween.ValueTo(personagem.gameObject, h);
        // The rocket burst particle is added only for material id 2.
        if (personagem.atualMaterialID == 2)
        {
            PlayRocket();
        }

	}

    private void PlayRocket()
    {
        GameObject p = (GameObject)Object.Instantiate(Resources.Load("Particles/BustRocket"));
        p.transform.parent = personagem.gameObject.transform;
        // The burst is placed 1 unit below and 1.5 units behind the character's rocket object, at
        // the character's x.
        p.transform.position = new Vector3(personagem.gameObject.transform.position.x,
            personagem.rocket.transform.position.y - 1, personagem.rocket.transform.position.z - 1.5f);
    }

	public override void FixedUpdate () {
        base.FixedUpdate();

        // With contadorVel at 1, contador is the seconds spent in the jump; the trigger and
        // collision checks compare it with 0.2 and 0.6.
        contador += contadorVel*Time.fixedDeltaTime;


        if (personagem.subindo)
        {
            // The offset grows by the speed times the step. Over the 12 rising steps the speeds 6,
            // 5.5 and so on down to 0.5 add up to 39 times the step length.
            personagem.positionPulo.y += personagem.velocidadeQueda * Time.fixedDeltaTime;
            personagem.velocidadeQueda -= (personagem.desaceleracaoGravidade);


        }

        // Once the speed reaches zero, the rise stops and the rigidbody's gravity pulls the
        // character down.
        if (personagem.velocidadeQueda <= 0)
        {
            personagem.subindo = false;
            personagem.rigidbody.useGravity = true;
        }




        // Forward motion uses the jump speed, scaled by 50 the same way StateRun scales its
        // running speed.
        personagem.transform.Translate(new Vector3(0, 0, personagem.velocidadeNoPulo * Time.fixedDeltaTime * 50));
        // Moves a fraction dt * velocidadeTroca of the remaining gap to the target lane each step,
        // so the character closes in without overshooting.
        float ft = Mathf.Lerp(personagem.transform.localPosition.x, personagem.wantPos,
                              Time.fixedDeltaTime * personagem.velocidadeTroca);
        personagem.transform.localPosition = new Vector3(ft, personagem.transform.localPosition.y,
                                                         personagem.transform.localPosition.z);
	}

	public override void ExitState (State newState) {
        base.ExitState(newState);

        // The character snaps to the target lane on exit, unless the next state is attack or
        // damage, which keep the current x.
        if (newState.GetType() != typeof (StateAttack) &&
            newState.GetType() != typeof(StateDamage))
        {
            personagem.transform.localPosition = new Vector3(personagem.wantPos, personagem.transform.localPosition.y,
                                                             personagem.transform.localPosition.z);
        }

        // Gravity is turned back on whatever the exit, in case the jump ends while still rising.
        personagem.rigidbody.useGravity = true;
	}

    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        // A flor reached in the first 0.2 seconds is ignored, so the ground just left does not end
        // the jump.
        if (other.gameObject.tag == "flor" && contador > .2f)
        {
            fsm.SetState(new StateRun());
        }

        // Obstacle triggers only count after 0.6 seconds of jump; solid collisions below have no
        // such delay.
        if (other.gameObject.tag == "Obstacle" && contador > .6f)
        {
            fsm.SetState(new StateDamage(false));
        }
    }


    public override void OnCollisionEnter(Collision other)
    {
        base.OnCollisionEnter(other);

        // Hits on obstacles and backpacks use the dry death, and water uses the water death.
        if (other.gameObject.tag == "Obstacle" || other.gameObject.tag == "Mochila")
        {
            fsm.SetState(new StateDamage(false));
        }

        if (other.gameObject.tag == "Agua")
        {
            fsm.SetState(new StateDamage(true));
        }

        if (other.gameObject.tag == "flor" && contador > .2f )
        {
            fsm.SetState(new StateRun());
        }
    }
}

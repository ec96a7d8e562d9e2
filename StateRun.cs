using UnityEngine;
/// <summary>
/// Runs the character along the track: it moves forward every physics step and switches to the fast
/// run once the distance passes 1200. Entering the state sets the target lane to the current x,
/// adds a smoke particle if none is attached, and starts a looping wheel sound once. Hits on
/// obstacles, backpacks or water move the machine into StateDamage.
/// </summary>
public class StateRun : MyBaseState
{
    private Personagem personagem;
    private bool troca;
    private AudioSourceController audio;

    /// <summary>
    /// The distance at which the run becomes fast. It also picks which smoke particle is created.
    /// </summary>
    private int trocaDist = 1200;

    public override void EnterState(FiniteStateMachine fsm)
    {
        base.EnterState(fsm);
        personagem = fsm.gameObject.GetComponent<Personagem>();
        // Landing from a jump makes the current x the target lane, so later lane changes start
        // from where the character is.
        personagem.wantPos = personagem.transform.localPosition.x;
        AtivaParticulaFumaca();

        if (personagem.totalPercorrido < trocaDist)
        {
            personagem.animationMesh.animation.Play("Run");
        }
        else
        {
            personagem.animationMesh.animation.Play("FastRun");
            // The fast music starts only when the fast flag was not already set, so re-entering
            // the run after a jump does not restart it.
            if (!personagem.fastRun) InGameScene.Instance().PlayFastMusic();
            personagem.fastRun = true;
        }
        
        // The wheel sound is created only while runSound is null, so repeated entries do not stack
        // loops.
        if (personagem.runSound == null)
        {

             personagem.runSound = SoundManager.Instance().PlaySFX("Movimento da Roda 02", .2f, true,null,20);
        }
    }

    private void AtivaParticulaFumaca()
    {
        Transform fumaca = personagem.gameObject.transform.Find("Fumaca");
        if (fumaca == null)
        {
            if (personagem.totalPercorrido < trocaDist)
            {
                GameObject o = (GameObject) GameObject.Instantiate(Resources.Load("Particles/Fumaca"));
                // Naming it "Fumaca" lets this method, StateJump and StateDamage find the same
                // child by name.
                o.name = "Fumaca";
                o.transform.parent = personagem.gameObject.transform;
                o.transform.localPosition = Vector3.zero;

            }
            else
            {
                GameObject o = (GameObject)GameObject.Instantiate(Resources.Load("Particles/Fumaca2"));
                o.name = "Fumaca";
                o.transform.parent = personagem.gameObject.transform;
                o.transform.localPosition = Vector3.zero;
            }
        }
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
        // Forward speed is scaled by the step and by 50, the same as in StateJump, so the run
        // speed does not depend on the physics rate.
        personagem.transform.Translate(new Vector3(0, 0, personagem.velocidade * Time.fixedDeltaTime * 50));

        // Checked every step, so the switch happens during the run and not only on entry. The fast
        // flag makes it happen once.
        if (!personagem.fastRun && personagem.totalPercorrido > trocaDist)
        {
            personagem.animationMesh.animation.Play("FastRun");
            personagem.fastRun = true;
            InGameScene.Instance().PlayFastMusic();
        }

    }


    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
    }

    public override void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);
        if (other.gameObject.tag == "papel" && personagem.miss)
        {

        }
    }

    public override void OnCollisionEnter(Collision other)
    {
        base.OnCollisionEnter(other);

        // Solid hits on obstacles or backpacks give the dry death; water gives the water death.
        if (other.gameObject.tag == "Obstacle" || other.gameObject.tag == "Mochila")
        {
            fsm.SetState(new StateDamage(false));
        }

        if (other.gameObject.tag == "Agua")
        {
            fsm.SetState(new StateDamage(true));
        }
    }

    public override void ExitState(State newState)
    {
        base.ExitState(newState);
    }
}

using UnityEngine;
using System.Collections;
/// <summary>
/// Plays the character's death: it freezes input, spawns effects and a spinning star, and counts
/// time in FixedUpdate. At 0.4 s it plays a dizzy sound once, and at 3 s it shows the preloaded
/// full-screen ad once. After 4 s Dead saves the run's paper count and distance, parks the machine
/// in StateNull and loads the results scene. A new instance is made for each hit, so the timers and
/// flags start from zero each time.
/// </summary>
public class StateDamage : MyBaseState
{

    private float tempoMorte;
    private float elapsedTime;
    private Personagem personagem;
    private float adTime;
    bool chamouAd;
    private bool isAgua;
    private float calculaTimeDelay;
    private bool isPlayDano;

    /// <summary>
    /// The water flag picks the water death particle instead of the normal one.
    /// </summary>
    public StateDamage(bool agua)
    {
        isAgua = agua;
    }


    GameObject fumaca;
    private void AtivaEDeletaParticle()
    {
        fumaca = GameObject.Find("Fumaca");
        if (fumaca != null)
        {
            // The smoke particle is not removed at once; it is given 0.5 seconds to destroy
            // itself.
            ParticleSelfDestruction p = fumaca.AddComponent<ParticleSelfDestruction>();
            p.timeDestroy = 0.5f;
        }
    }

	public override void EnterState (FiniteStateMachine fsm) 
	{
        base.EnterState(fsm);
        personagem = fsm.gameObject.GetComponent<Personagem>();
        personagem.TravaFSM();

        personagem.StopRunSound();

        personagem.animationMesh.animation.Play("Dead");
        personagem.dead = true;
        AtivaEDeletaParticle();
        SoundManager.Instance().PlaySFX("Hit");

        GameObject particleMorte = FakeResources.Instantiate(isAgua ? "Particles/MorteAgua" : "Particles/Morte");

        // The death particle goes on the interface camera at a random viewport point: x from 0.4
        // to 0.6 and y from 0.35 to 0.65.
        GUICamera.Show(particleMorte,new Vector2(Random.Range(.4f,.6f),Random.Range(.35f,.65f)));

        personagem.estrela.SetActive(true);
        // The star starts at zero scale, so the tween below grows it to 0.225 over 0.5 seconds
        // with a bouncing ease.
        personagem.estrela.transform.localScale = new Vector3 (0,0,0);

        Hashtable h = new Hashtable ();
        h["x"] = 0.225f;
        h["y"] = 0.225f;
        h["z"] = 0.225f;
        h["easetype"] = iTween.EaseType.easeInOutBounce;
        h["time"] = 0.5f;

        iTween.ScaleTo (personagem.estrela, h);

        Hashtable h2 = new Hashtable ();
        // Rotates the star linearly towards a y angle of 1000 over 10 seconds, longer than the 4
        // second death, so it spins until Dead stops its tweens.
        h2["y"] = 1000f;
        h2["time"] = 10f;
        h2["easetype"] = iTween.EaseType.linear;
        iTween.RotateTo(personagem.estrela,h2);

        chamouAd = false;
        tempoMorte = 4f;
        elapsedTime = 0f;
        adTime = 3f;

        // If the character is 3 or more units from its target lane, the collider is turned off.
        // FixedUpdate turns it back on once y drops below 216.
        bool pertoDaPista = Mathf.Abs(personagem.wantPos - personagem.transform.localPosition.x) < 3;

        if ( !pertoDaPista )
            personagem.collider.enabled = false;
	}
	
	
	public override void FixedUpdate ()
	{
        base.FixedUpdate();

        calculaTimeDelay += Time.fixedDeltaTime;
        if (calculaTimeDelay >= 0.4f && !isPlayDano)
        {
            PlaySomTonto();
            isPlayDano = true;
        }


	    elapsedTime+=Time.fixedDeltaTime;

        // Vector3.Lerp clamps t to 1, so a t of 5 places the star exactly 2 units above the head
        // bone each step.
        personagem.estrela.transform.position = Vector3.Lerp(personagem.estrela.transform.position,personagem.cabecaOsso.transform.position + new Vector3(0,2,0),5f);
	
	    if ( personagem.transform.position.y < 216f )
        {
            personagem.collider.enabled = true;
        }

	    if ( elapsedTime > tempoMorte )
	    {
	        // After Dead, the machine is in StateNull, so this FixedUpdate no longer runs and Dead
	        // is not repeated.
	        Dead();
	    }

	    if ( !chamouAd && (elapsedTime > adTime) )
	    {
            RevMobUtils.Instance().ShowLoadedFullScreenAd();
            chamouAd = true;
	    }
	}

    private void PlaySomTonto()
    {
        SoundManager.Instance().PlaySFX("Tonto", .2f);
    }
	

	private void Dead()
	{
        Save.Instance().AddPontosPapelSavePopUp(ContadorPapel.Instance().quantPapel);
        Save.Instance().AddPapelSomaSave(ContadorPapel.Instance().quantPapel);

        Save.Instance().AddDistanciaSavePopUp(personagem.totalPercorrido);
        Save.Instance().AddDistanciaSomaSave(personagem.totalPercorrido);

        // The best distance is replaced only when this run beats it.
        if (personagem.totalPercorrido > Save.Instance().LoadSave())
            Save.Instance().AddToSave(personagem.totalPercorrido);

        iTween.Stop(personagem.estrela);
        // The machine leaves this state before the results scene is requested.
        fsm.SetState(new StateNull());
        LevelManager.LoadLevel(LevelManager.RESULTADO);
	}
}

/*
 * Plays rounds built by RoundTest and checks how they behave: the countdown, the tutorial pause,
 * lane changes and jumps from keys and swipes, taps that attack, speed rising with distance, the
 * record celebration, grabbing homework, and the deaths that end on the results screen. Several
 * tests call Running again partway through to get a fresh round for the next case. The state is
 * read through Current, and clips through Playing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : RoundTest
{
    [Fact]
    public void CountdownThenRunForward()
    {
        SetStatic(typeof(HowToPlay), "hasShown", true);
        Round();
        Host.Step();
        NothingThrown();
        // The attack effect is parked far away at 90000 on every axis until it is used.
        Assert.Equal(new Vector3(90000, 90000, 90000), GameObject.Find("Attack(Clone)").transform.position);
        Assert.True(Playing("Aquecendo"));
        // There is no state machine during the countdown, so input cannot move the character yet.
        Assert.Null(personagem.GetComponent<FiniteStateMachine>());
        Host.Run(3.4f);
        Assert.NotNull(personagem.contagem);
        Host.Run(0.2f);
        // == is used so that Unity's destroyed-object equality applies. After Destroy the C#
        // reference is still not null.
        Assert.True(personagem.contagem == null);
        Assert.True(Playing("Run"));
        Assert.IsType<StateRun>(Current);
        Assert.NotNull(personagem.transform.Find("Fumaca"));
        Assert.Contains(SoundList.SFX.FROTA_RODINHA, Played(0.2f));
        Assert.Contains(SoundList.SFX.FROTA_ALONGAMENTO, Played(1));
        // When the countdown ends, the camera sits on the last path node.
        Assert.Equal(new Vector3(0, 239, -12), personagem.mainCamera.transform.position);

        int before = personagem.totalPercorrido;
        Host.Run(1f);
        Assert.Equal(before + 10, personagem.totalPercorrido);
    }

    [Fact]
    public void TutorialPausesUntilTheFingerLifts()
    {
        Round();
        Host.Run(3.6f);
        // Without hasShown the tutorial freezes time at 0. Holding a press keeps it frozen; the
        // release resumes play and removes the tutorial.
        Assert.Equal(0, Time.timeScale);
        Assert.True(GameObject.Find("HowToPlay").renderer.enabled);
        Assert.Null(personagem.GetComponent<FiniteStateMachine>());
        Host.Mouse(true, new Vector3(320, 480));
        Host.Run(0.5f);
        Assert.Equal(0, Time.timeScale);
        // Time resumes only once the finger is lifted.
        Host.Mouse(false, new Vector3(320, 480));
        Host.Run(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("HowToPlay"));
        Assert.IsType<StateRun>(Current);
    }

    [Fact]
    public void KeysChangeLaneAndJumpUntilTheFloor()
    {
        Running();
        // From the middle lane at x 12, D jumps toward the lane at x 24.
        Host.Press(KeyCode.D);
        Host.Step();
        Assert.IsType<StateJump>(Current);
        Assert.Equal(24, personagem.wantPos);
        Assert.True(Playing("Jump"));
        Assert.Contains(SoundList.SFX.FROTA_PULO, Played(0.3f));
        // A lane key pressed in mid-air leaves the target lane unchanged.
        Host.Press(KeyCode.A);
        Host.Run(0.3f);
        Assert.Equal(24, personagem.wantPos);
        Assert.True(personagem.transform.position.y > 230);

        // A trigger with the "flor" tag ends the jump and puts the character at the target lane's
        // x.
        GameObject floor = Box("Chao", Vector3.zero);
        floor.tag = "flor";
        Host.Trigger(personagem.gameObject, floor.collider);
        Assert.IsType<StateRun>(Current);
        Assert.Equal(24, personagem.transform.position.x);

        Host.Press(KeyCode.LeftArrow);
        Host.Step();
        Assert.Equal(12, personagem.wantPos);
        // A floor trigger on the frame right after a new jump leaves the jump running.
        Host.Trigger(personagem.gameObject, floor.collider);
        Assert.IsType<StateJump>(Current);
    }

    /// <summary>
    /// Press, move and release each get their own frame, so the scene sees one complete gesture.
    /// </summary>
    static void Swipe(Vector3 from, Vector3 to)
    {
        Host.Mouse(true, from);
        Host.Step();
        Host.Mouse(true, to);
        Host.Step();
        Host.Mouse(false, to);
        Host.Step();
    }

    [Fact]
    public void SwipesChangeLaneOrJumpAndATapAttacks()
    {
        Running();
        // A 100-pixel swipe left jumps from lane 12 to lane 0.
        Swipe(new Vector3(320, 480), new Vector3(220, 480));
        Assert.IsType<StateJump>(Current);
        Assert.Equal(0, personagem.wantPos);

        // A fresh round brings the character back to lane 12. An 80-pixel swipe up jumps but keeps
        // the lane.
        Running();
        Swipe(new Vector3(320, 480), new Vector3(320, 560));
        Assert.IsType<StateJump>(Current);
        Assert.Equal(12, personagem.wantPos);

        Running();
        // A swipe down changes nothing. A 10 by 5 pixel movement is short enough to count as a
        // tap, and it attacks.
        Swipe(new Vector3(320, 480), new Vector3(320, 400));
        Assert.IsType<StateRun>(Current);
        Swipe(new Vector3(320, 480), new Vector3(330, 485));
        Assert.IsType<StateAttack>(Current);

        Running();
        Host.Mouse(true, new Vector3(320, 480));
        Host.Step();
        Host.Mouse(false, new Vector3(320, 480));
        Host.Step();
        Assert.IsType<StateAttack>(Current);

        // A press held for 1.1 seconds and then dragged does nothing.
        Running();
        Host.Mouse(true, new Vector3(320, 480));
        Host.Run(1.1f);
        Host.Mouse(true, new Vector3(100, 480));
        Host.Step();
        Host.Mouse(false, new Vector3(100, 480));
        Host.Step();
        Assert.IsType<StateRun>(Current);
    }

    [Fact]
    public void SpeedsUpEvery125AndRunsFastAfter1200()
    {
        // At each 125 mark, velocidade and velocidadeTroca both rise by 0.05 (1 to 1.05, and 5 to
        // 5.05), and gravity is made stronger than -75.
        Running();
        MoveTo(125);
        Host.Step();
        Assert.Equal(1.05f, personagem.velocidade, 4);
        Assert.Equal(1.05f, personagem.velocidadeTroca - 4, 4);
        Assert.True(Physics.gravity.y < -75);
        MoveTo(250);
        Host.Run(0.1f);
        Assert.Equal(1.1f, personagem.velocidade, 4);
        // Passing 251 right after the 250 mark does not add a second step.
        MoveTo(251);
        Host.Step();
        Assert.Equal(1.1f, personagem.velocidade, 4);

        // At 2.2 the 375 mark adds nothing, while at 2 the 1500 mark still adds 0.05 and gives 2
        // points.
        personagem.velocidade = 2.2f;
        MoveTo(375);
        Host.Step();
        Assert.Equal(2.2f, personagem.velocidade, 4);

        // Past 1200 the run turns fast, the FastRun clip plays, and the music switches to the clip
        // with the same name plus " Var".
        string fast = SoundManager.Instance().bgmChannel.GetComponent<AudioSource>().clip.name;
        MoveTo(1201);
        Host.Step();
        Assert.True(personagem.fastRun);
        Assert.True(Playing("FastRun"));
        Assert.Equal(fast + " Var", SoundManager.Instance().bgmChannel.GetComponent<AudioSource>().clip.name);

        personagem.velocidade = 2;
        int pontos = Pontos.Instance().pontos;
        MoveTo(1500);
        Host.Step();
        Assert.Equal(pontos + 2, Pontos.Instance().pontos);
        Assert.Equal(2.05f, personagem.velocidade, 4);

        // If 1200 is crossed mid-jump, the fast run and the music switch still take hold by the
        // time the character lands.
        Running();
        fast = SoundManager.Instance().bgmChannel.GetComponent<AudioSource>().clip.name;
        MoveTo(1190);
        Host.Press(KeyCode.W);
        Host.Step();
        MoveTo(1201);
        Host.Run(0.3f);
        GameObject floor = Box("Chao", Vector3.zero);
        floor.tag = "flor";
        Host.Trigger(personagem.gameObject, floor.collider);
        Assert.IsType<StateRun>(Current);
        Assert.True(personagem.fastRun);
        Assert.Equal(fast + " Var", SoundManager.Instance().bgmChannel.GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void PassingTheRecordCelebratesOnce()
    {
        // With a record of 100, one marker is placed beyond z 400; 100 units times 5 puts it near
        // z 500.
        Save.Instance().AddToSave(100);
        Running();
        // Only the marker that Running spawned beyond z 400 is counted.
        Assert.Single(GameObject.FindObjectsOfType(typeof(Transform)).Cast<Transform>(), t => t.name == "NewRecord(Clone)" && t.position.z > 400);
        MoveTo(94);
        Host.Step();
        Assert.DoesNotContain(SoundList.SFX.HIGH_SCORE, Played(2));
        // 95 is the first mark that sets off the celebration. It plays the high-score and cheer
        // sounds in order and leaves three record clones in total.
        MoveTo(95);
        Host.Run(0.7f);
        Assert.Equal(new[] { SoundList.SFX.HIGH_SCORE, SoundList.SFX.YEAH_SOUND }, Played(2));
        Assert.Equal(3, GameObject.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Count(t => t.name == "NewRecord(Clone)"));
    }

    /// <summary>
    /// The homework is a child of the nerd, tagged "papel", at the nerd's own position.
    /// </summary>
    static GameObject Nerd(Vector3 position, out GameObject papel)
    {
        GameObject nerd = Box("Nerd", position);
        nerd.AddComponent<Bot>();
        papel = Box("Papel", position);
        papel.tag = "papel";
        papel.transform.parent = nerd.transform;
        return nerd;
    }

    [Fact]
    public void AttackGrabsHomeworkWithinReach()
    {
        Running();
        GameObject papel;
        // A nerd 4 units to the left and 5 ahead is within reach, so the attack goes left and
        // grabs it.
        Nerd(personagem.transform.position + new Vector3(-4, 0, 5), out papel);
        Host.Press(KeyCode.Space);
        Host.Step();
        Assert.IsType<StateAttack>(Current);
        Assert.True(Playing("AtackEsq"));
        Assert.Equal(1, ContadorPapel.Instance().quantPapel);
        Assert.Equal(100, Pontos.Instance().pontos);
        Assert.Equal("papelPego", papel.tag);
        // The grabbed homework moves to the left hand, is retagged, and has its collider switched
        // off so it is not hit again.
        Assert.Same(personagem.maoEsq.transform, papel.transform.parent);
        Assert.False(papel.collider.enabled);
        Assert.NotNull(GameObject.Find("Attack(Clone)"));
        Host.Run(0.3f);
        // Partway through, the x scale lies between -1 and 0. By 0.7 seconds the homework is gone
        // and the run has resumed.
        Assert.True(papel.transform.localScale.x > -1 && papel.transform.localScale.x < 0);
        Host.Run(0.4f);
        Assert.Null(GameObject.Find("Papel"));
        Assert.IsType<StateRun>(Current);
        Host.Run(0.5f);
        Assert.Null(GameObject.Find("CoelhoNerd(Clone)"));
    }

    [Fact]
    public void AttackOutOfReachMissesAndEmptyAirSwings()
    {
        Running();
        GameObject papel;
        // A nerd 30 ahead is out of reach. The attack goes right, nothing is counted, and a miss
        // marker appears under the nerd for less than 1.3 seconds.
        GameObject nerd = Nerd(personagem.transform.position + new Vector3(4, 0, 30), out papel);
        Host.Press(KeyCode.Space);
        Host.Step();
        Assert.True(Playing("AtackDir"));
        Assert.Null(GameObject.Find("Papel"));
        Assert.NotNull(nerd.transform.Find("Miss(Clone)"));
        Assert.Equal(0, ContadorPapel.Instance().quantPapel);
        Host.Run(1.3f);
        Assert.Null(nerd.transform.Find("Miss(Clone)"));

        // With fastRun on, an attack with no target plays one of the second attack clips.
        personagem.fastRun = true;
        Host.Press(KeyCode.Space);
        Host.Step();
        Assert.True(Playing("AtackEsq2") || Playing("AtackDir2"));
        Assert.Contains(played.Last().clip.name, SoundList.SFX.ATAQUE_VAZIO);
    }

    [Fact]
    public void ObstacleKillsShowsAnAdSavesTheRunAndGoesToResults()
    {
        // A record of 20 is below the distance of 37 the run reaches.
        Save.Instance().AddToSave(20);
        Running();
        MoveTo(37);
        ContadorPapel.Instance().quantPapel = 2;
        System.Collections.Generic.List<string> ads = new System.Collections.Generic.List<string>();
        // Each displayed ad adds its event type, so a single entry shows the death showed exactly
        // one ad.
        RevMobUtils.Instance().AddEventListener(RevMobUtils.Event_AdDisplayed, e => ads.Add(e.type));
        GameObject obstacle = Box("Cano", Vector3.zero);
        obstacle.tag = "Obstacle";
        Host.Collide(personagem.gameObject, obstacle.collider);
        Host.Step();
        Assert.IsType<StateDamage>(Current);
        Assert.True(personagem.dead);
        Assert.True(Playing("Dead"));
        Assert.Contains(SoundList.SFX.HIT, Played(1));
        Assert.NotNull(GameObject.Find("Morte(Clone)"));
        Host.Run(0.5f);
        Assert.Equal(0.225f, personagem.estrela.transform.localScale.x, 3);
        Assert.Contains(SoundList.SFX.TONTO, Played(0.2f));
        // Lane input is ignored while the character is down.
        Host.Press(KeyCode.D);
        Host.Step();
        Assert.IsType<StateDamage>(Current);

        // The ad appears after about 3.1 seconds and the results scene loads after about 4.1.
        Host.Run(2.6f);
        Assert.Single(ads);
        Host.Run(1f);
        Assert.Equal(LevelManager.RESULTADO, Application.loadedLevelName);
        // The run's 37 becomes the popup distance, the new record and the distance total. The 2
        // homework go to both the popup and the homework total.
        Assert.Equal(37, Save.Instance().LoadDistanciaSavePopUp());
        Assert.Equal(37, Save.Instance().LoadSave());
        Assert.Equal(37, Save.Instance().LoadDistanciaSomaSave());
        Assert.Equal(2, Save.Instance().LoadPontosPapelSavePopUp());
        Assert.Equal(2, Save.Instance().LoadPapelSomaSave());
    }

    [Fact]
    public void WaterOrFallingDrownsAndAShorterRunKeepsTheRecord()
    {
        // Water kills at once. A record of 500 stays, because the run is shorter.
        Save.Instance().AddToSave(500);
        Running();
        GameObject agua = Box("Agua", Vector3.zero);
        agua.tag = "Agua";
        Host.Collide(personagem.gameObject, agua.collider);
        Assert.IsType<StateDamage>(Current);
        Assert.NotNull(GameObject.Find("MorteAgua(Clone)"));
        Host.Run(4.1f);
        Assert.Equal(500, Save.Instance().LoadSave());

        // The next case uses a fresh round.
        Running();
        Host.Mouse(true, new Vector3(320, 480));
        Host.Step();
        Host.Mouse(true, new Vector3(220, 480));
        Host.Step();
        // Dropping the character to y 210, below the start height of 230, during a lane swipe
        // counts as falling and ends with the same drowning effect and the results scene.
        personagem.transform.position = new Vector3(12, 210, 0);
        Host.Mouse(false, new Vector3(220, 480));
        Host.Step();
        Assert.IsType<StateDamage>(Current);
        Assert.NotNull(GameObject.Find("MorteAgua(Clone)"));
        Host.Run(4.1f);
        Assert.Equal(LevelManager.RESULTADO, Application.loadedLevelName);
    }
}

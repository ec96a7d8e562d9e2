/*
 * Round registers the prefabs a round instantiates, sets up ads, starts from the main menu, and
 * then builds and loads the InGame scene. Running adds a skipped tutorial and 3.6 seconds of play
 * on top of Round. personagem and level are assigned inside the scene builder, so they only hold
 * values after Host.Load has run it. A later call to Round or Running replaces them with the new
 * scene's objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The InGame scene as the game holds it, entered from the main menu: the character with its
/// parts, the round's managers, the tutorial, and the prefabs and particles it loads.
/// </summary>
public abstract class RoundTest : GameTest
{
    protected Personagem personagem;
    protected GameObject level;

    /// <summary>
    /// These are the clips that the character's state code plays, each 1 second long; the tests
    /// check them through Playing.
    /// </summary>
    static readonly string[] clips = { "Aquecendo", "Run", "FastRun", "Jump", "Jump2", "Dead", "AtackEsq", "AtackDir", "AtackEsq2", "AtackDir2" };

    /// <summary>
    /// An empty child placed at its parent's origin.
    /// </summary>
    static GameObject Part(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    protected void Round(System.Action extra = null)
    {
        SoundManagerPrefab();
        MaterialsPrefab();
        // The water and tunnel prefabs carry the components the round needs, while the particle
        // and record prefabs stay empty.
        Host.Prefab("agua", go => { go.AddComponent<MeshRenderer>(); go.AddComponent<Water>(); });
        Host.Prefab("LevelEditor/PreFabs/Tunel", go => go.AddComponent<Tunel>());
        foreach (string path in new[] { "Particles/Fumaca", "Particles/Fumaca2", "Particles/NewRecord", "Particles/BustRocket", "LevelEditor/NewRecord" })
            Host.Prefab(path, go => { });
        // Ads are set up before the scene so that the death path can show one.
        RevMobUtils.Instance().Init("android", "ios");
        FromMainMenu();

        Host.Scene(LevelManager.IN_GAME, () =>
        {
            GameObject camera = MainCamera();
            GameObject gui = new GameObject("GUI");
            gui.AddComponent<Camera>().orthographic = true;
            gui.AddComponent<GUICamera>();
            Sounds();

            // These children match the names the round spawns, and the tests find the clones by
            // those names.
            GameObject fake = new GameObject("FakeResources");
            fake.AddComponent<FakeResources>();
            foreach (string name in new[] { "Attack", "Morte", "MorteAgua", "CoelhoNerd", "Miss" }) Part(name, fake.transform);

            // The camera's start path runs between these two nodes. After the countdown the camera
            // rests on the last node.
            iTweenPath path = With<iTweenPath>("Path");
            path.pathName = "initPos";
            path.nodes = new List<Vector3> { new Vector3(-11, 237, 0), new Vector3(0, 239, -12) };

            GameObject frota = Box("Frota", new Vector3(12, 230, 0));
            frota.tag = "Frota";
            frota.AddComponent<Rigidbody>();
            personagem = frota.AddComponent<Personagem>();
            // With velocidade 1 the distance counter rises by 10 per second of running, as the
            // countdown test checks.
            personagem.velocidade = 1;
            personagem.velocidadeNoPulo = 1;
            personagem.impulso = 5;
            personagem.velImpulso = 0.5f;
            personagem.velocidadeTroca = 5;
            personagem.mainCamera = camera;
            personagem.animationMesh = Part("Mesh", frota.transform);
            Animation animation = personagem.animationMesh.AddComponent<Animation>();
            foreach (string clip in clips) animation.AddClip(new AnimationClip(clip, 1), clip);
            personagem.estrela = Part("Estrela", frota.transform);
            personagem.cabecaOsso = Part("Cabeca", frota.transform);
            personagem.rocket = Part("Rocket", frota.transform);
            personagem.maoEsq = Part("MaoEsq", frota.transform);
            personagem.maoDir = Part("MaoDir", frota.transform);
            personagem.contagem = Text("Contagem");

            level = new GameObject("LevelInicial");
            InGameScene scene = With<InGameScene>("InGameScene");
            scene.personagem = personagem;
            scene.levelInicial = level;
            With<ContadorPapel>("ContadorPapel");
            With<Pontos>("Pontos").personagem = frota;
            With<HowToPlay>("HowToPlay").gameObject.AddComponent<MeshRenderer>();
            if (extra != null) extra();
        });
        Host.Load(LevelManager.IN_GAME);
    }

    /// <summary>A round past the countdown, running, with the tutorial already seen.</summary>
    protected void Running(System.Action extra = null)
    {
        // hasShown is static, so setting it skips the tutorial for this round. The 3.6 seconds go
        // past the countdown, which is still running at 3.4.
        SetStatic(typeof(HowToPlay), "hasShown", true);
        Round(extra);
        Host.Run(3.6f);
    }

    /// <summary>
    /// The state machine is only added once running starts, so this throws if it is read during the
    /// countdown or the tutorial.
    /// </summary>
    protected State Current { get { return personagem.GetComponent<FiniteStateMachine>().GetCurrentState(); } }

    protected bool Playing(string clip) { return personagem.animationMesh.animation.IsPlaying(clip); }

    /// <summary>Moves the character to a run distance, measured from where it started.</summary>
    protected void MoveTo(int distance)
    {
        // Each distance unit is 5 world units on z, and the extra 0.5 puts the character just past
        // the mark. For 125 the z becomes start.z + 625.5. The start point is read from the
        // character's private InitPosition.
        Vector3 start = Get<Vector3>(personagem, "InitPosition");
        personagem.transform.position = new Vector3(personagem.transform.position.x, personagem.transform.position.y, start.z + distance * 5 + 0.5f);
    }
}

/*
 * Covers SoundManager music and effect playback at saved volumes, its pooled and object-bound
 * channels and pool limit; SFXAutoPlay's delayed start and id lookup; clicks and keys on the
 * TesteSoundManager panel; GameUtils.GetAllVars reflection; several small behaviours after one
 * second of frames; and GUICamera placement on the GUI or main camera.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundAndSmallTests : GameTest
{
    [Fact]
    public void SoundManagerPlaysMusicAndPooledOrTargetedEffectsAtSavedVolumes()
    {
        Save.Instance().SetBGMValue(0.5f, true);
        Save.Instance().SetSFXValue(0.4f, true);
        SoundManager sounds = null;
        Scene(() => { MainCamera(); sounds = Sounds(); });

        // Music plays at 0.25 with a saved BGM value of 0.5; an unknown name returns null and the
        // current track keeps playing.
        AudioSourceController bgm = sounds.PlayBGM(SoundList.MUSIC.MENU);
        Assert.True(bgm.IsPlaying());
        Assert.Equal(0.25f, bgm.GetComponent<AudioSource>().volume);
        Assert.Null(sounds.PlayBGM("nada"));
        Assert.True(bgm.IsPlaying());

        // Effect volume is requested volume times saved SFX volume: 0.5 × 0.4 = 0.2, and after
        // raising SFX to 1 and calling UpdateVolume, 0.5 × 1 = 0.5.
        AudioSourceController hit = sounds.PlaySFX(SoundList.SFX.HIT, 0.5f);
        Assert.Equal(SoundList.SFX.HIT, hit.name);
        Assert.Equal(0.2f, hit.GetComponent<AudioSource>().volume, 4);
        // Each untargeted call takes a fresh source from the pool.
        Assert.NotSame(hit, sounds.PlaySFX(SoundList.SFX.HIT, 0.5f));
        GameObject cano = new GameObject("Cano");
        // Passing a GameObject puts the source on that object and a repeat call reuses the same
        // source.
        AudioSourceController vapor = sounds.PlaySFX(SoundList.SFX.VAPOR, cano);
        Assert.Same(cano, vapor.gameObject);
        Assert.Same(vapor, sounds.PlaySFX(SoundList.SFX.VAPOR, cano));
        // The played source's name only has to appear within the ATAQUE_MISS constant, not equal
        // it.
        Assert.Contains(sounds.PlaySFX(SoundList.SFX.ATAQUE_MISS, 1f).name, SoundList.SFX.ATAQUE_MISS);

        Save.Instance().SetSFXValue(1f, false);
        AudioSourceController.UpdateVolume();
        Assert.Equal(0.5f, hit.GetComponent<AudioSource>().volume);
        // The hit clip has finished within 1.1 s, so its source reports not playing.
        Host.Run(1.1f);
        Assert.False(hit.IsPlaying());

        // These calls fill the pool, so the next PlaySFX gets null; StopAllSounds frees the
        // sources and stops the music, after which a source is available again.
        for (int i = 0; i < 64; i++) sounds.PlaySFX(SoundList.SFX.HIT, true, null);
        Assert.Null(sounds.PlaySFX(SoundList.SFX.HIT));
        sounds.StopAllSounds();
        Assert.False(bgm.IsPlaying());
        Assert.NotNull(sounds.PlaySFX(SoundList.SFX.HIT));
    }

    [Fact]
    public void SfxAutoPlayPlaysItsSoundOnlyAfterTheFirstSecond()
    {
        Scene(() => { MainCamera(); Sounds(); });
        // An SFXAutoPlay created in the first second plays nothing audible.
        SFXAutoPlay early = With<SFXAutoPlay>("Cedo");
        Host.Step();
        Assert.DoesNotContain(played, s => s.volume > 0);
        // The name and id tables are parallel arrays of equal length.
        Assert.Equal(SFXAutoPlay.allSounds.Length, SFXAutoPlay.allSoundsID.Length);
        Host.Run(1f);
        SFXAutoPlay late = With<SFXAutoPlay>("Tarde");
        With<SFXAutoPlay>("Padrao");
        int vapor = SFXAutoPlay.allSounds.ToList().IndexOf("VAPOR");
        SFXAutoPlay.SetSoundByID(late, vapor);
        // An out-of-range id is ignored, so the component keeps VAPOR.
        SFXAutoPlay.SetSoundByID(late, 999);
        Assert.Equal(vapor, SFXAutoPlay.GetSoundID(late));
        Host.Step();
        // Exactly two sounds start on frame 1: VAPOR from "Tarde" and an ATAQUE_SUCESSO choice
        // from the default "Padrao"; "Cedo" stays silent.
        Assert.Equal(2, Played(1).Count);
        Assert.Contains(SoundList.SFX.VAPOR, Played(1));
        Assert.Contains(Played(1).Single(n => n != SoundList.SFX.VAPOR), SoundList.SFX.ATAQUE_SUCESSO);
    }

    [Fact]
    public void TestSoundPanelPlaysStopsAndListsEverySound()
    {
        Scene(() => { MainCamera(); Sounds(); With<TesteSoundManager>("Painel"); });
        Host.Step();
        // The panel is laid out from the top of the screen: y = height − 25 hits the first music
        // button (GENTLEMAN_1), and effect buttons sit in a column at x 350, 55 pixels apart,
        // ordered as GetAllVars lists them.
        Host.Mouse(true, new Vector3(100, Screen.height - 25));
        Host.Step();
        Assert.Equal(SoundList.MUSIC.GENTLEMAN_1, SoundManager.Instance().bgmChannel.GetComponent<AudioSource>().clip.name);
        Host.Mouse(false, Vector3.zero);
        Host.Step();
        var sfx = GameUtils.GetAllVars(typeof(SoundList.SFX));
        int hit = sfx.FindIndex(v => v.varName == "HIT");
        Host.Mouse(true, new Vector3(350, Screen.height - (hit * 55 + 25)));
        Host.Step();
        Assert.Equal(SoundList.SFX.HIT, played.Last().clip.name);
        Host.Mouse(false, Vector3.zero);
        Host.Step();
        Host.Mouse(true, new Vector3(350, Screen.height - (sfx.FindIndex(v => v.varName == "ATAQUE_MISS") * 55 + 25)));
        Host.Step();
        Assert.Contains(played.Last().clip.name, SoundList.SFX.ATAQUE_MISS);
        // S plays an ATAQUE_SUCESSO sound and A stops every source.
        Host.Press(KeyCode.S);
        Host.Step();
        Assert.Contains(played.Last().clip.name, SoundList.SFX.ATAQUE_SUCESSO);
        Host.Press(KeyCode.A);
        Host.Step();
        Assert.DoesNotContain(played, s => s.isPlaying);
    }

    [Fact]
    public void GetAllVarsListsPublicFieldsWithValues()
    {
        var vars = GameUtils.GetAllVars(typeof(SoundList.SFX));
        Assert.Equal(SoundList.SFX.HIT, vars.First(v => v.varName == "HIT").varValue);
        Assert.Same(SoundList.SFX.ATAQUE_MISS, vars.First(v => v.varName == "ATAQUE_MISS").varValue);
        // On an instance, GetAllVars lists its public fields, varValue before varName.
        Assert.Equal(new[] { "varValue", "varName" }, GameUtils.GetAllVars(new GameUtils.VariableData()).Select(v => v.varName));
    }

    [Fact]
    public void SmallBehavioursTurnFallFaceDestroyAndRescale()
    {
        Scene(() =>
        {
            MainCamera();
            With<Gear>("Gear").velRotation = 90;
            GameObject rabbit = new GameObject("Rabbit");
            GeradorCoelhoMenu gerador = With<GeradorCoelhoMenu>("Gerador");
            gerador.coelhos = new[] { rabbit };
            gerador.velocidadeRotacao = 30;
            rabbit.SetActive(false);
            With<Gravidade>("Caindo");
            With<StarLookAt>("Estrela").transform.position = new Vector3(10, 0, 0);
            With<ParticleSelfDestruction>("Fumaca").timeDestroy = 0.5f;
            RecalculaSprites menor = With<RecalculaSprites>("Menor");
            menor.tamanhoTeste = true;
            RecalculaSprites maior = With<RecalculaSprites>("Maior");
            maior.tamanhoReal = true;
            With<TesteRandom>("Random");
        });
        // After one second: the gear at 90 degrees per second reaches 90, the star at x = 10 faces
        // 270 degrees, the 0.5 s smoke is destroyed, the two sprites rescale to 0.75 and 1/0.75,
        // and TesteRandom has logged 50 single digits.
        Host.Run(1f);
        Assert.Equal(90, GameObject.Find("Gear").transform.eulerAngles.z, 1);
        Assert.Equal(210, GameObject.Find("Rabbit").transform.eulerAngles.y, 1);
        Assert.True(GameObject.Find("Caindo").transform.position.y < -5);
        Assert.Equal(270, GameObject.Find("Estrela").transform.eulerAngles.y, 1);
        Assert.Null(GameObject.Find("Fumaca"));
        Assert.Equal(0.75f, GameObject.Find("Menor").transform.localScale.x);
        Assert.Equal(1 / 0.75f, GameObject.Find("Maior").transform.localScale.x);
        Assert.Equal(50, Host.log.Count(l => l.Length == 1 && char.IsDigit(l[0])));

        Gravidade caindo = GameObject.Find("Caindo").GetComponent<Gravidade>();
        GameObject flor = Box("Flor", Vector3.zero);
        flor.tag = "flor";
        System.Func<float> fall = () => { float y = caindo.transform.position.y; Host.Step(); return y - caindo.transform.position.y; };
        // While staying in a trigger tagged "flor" the object does not fall; after exit the first
        // step is skipped and the next shows a positive drop.
        caindo.SendMessage("OnTriggerStay", flor.collider);
        Assert.Equal(0, fall(), 3);
        caindo.SendMessage("OnTriggerExit", flor.collider);
        fall();
        Assert.True(fall() > 0);
    }

    [Fact]
    public void GuiCameraPlacesObjectsOnTheGuiOrMainCamera()
    {
        GameObject main = MainCamera();
        GameObject guiCamera = new GameObject("Camera");
        guiCamera.AddComponent<Camera>().orthographic = true;
        guiCamera.AddComponent<GUICamera>();
        GameObject label = new GameObject("Label");
        new GameObject("Child").transform.parent = label.transform;

        // GUICamera renames its object and moves the label and its children to layer 11; with the
        // default orthographic size of 5, (1,1) lands at y = 5 and x = 5 × 640 / 960.
        GUICamera.Show(label, new Vector2(1, 1));
        Assert.Equal("GUICamera", guiCamera.name);
        Assert.Equal(11, label.transform.Find("Child").gameObject.layer);
        Assert.Equal(5 * 640f / 960, label.transform.position.x, 3);
        Assert.Equal(5, label.transform.position.y, 3);

        // ShowAtMain parents the label to the main camera, restores layer 0 on its children and
        // uses the given world position.
        GUICamera.ShowAtMain(label, new Vector3(1, 2, 3), true);
        Assert.Same(main.transform, label.transform.parent);
        Assert.Equal(0, label.transform.Find("Child").gameObject.layer);
        Assert.Equal(new Vector3(1, 2, 3), label.transform.position);
    }
}

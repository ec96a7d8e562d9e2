/*
 * Tests the results screen and the name field used for ranking submission. Resultado builds the
 * scene with a celebrating character, the distance and homework texts and the screen components,
 * then loads it. Tests put the record and the last run's totals into Save before loading, since
 * the screen counts up to those values. RankingTests reuses Resultado and adds its submit objects
 * through extra.
 */
using System;
using UnityEngine;
using Xunit;

public class ResultsTests : GameTest
{
    /// <summary>
    /// extra runs inside the builder, so any objects it adds exist when the scene's components
    /// start.
    /// </summary>
    internal static void Resultado(Action extra = null)
    {
        MaterialsPrefab();
        FromMainMenu();
        Host.Scene(LevelManager.RESULTADO, () =>
        {
            MainCamera().GetComponent<Camera>().orthographic = true;
            Sounds();
            GameObject frota = Box("Frota", new Vector3(0, 3, 10));
            frota.tag = "Frota";
            // The celebration and idle clips are 1 and 2 seconds long. The tests check for
            // IdleFinal after the celebration.
            Animation animation = frota.AddComponent<Animation>();
            animation.AddClip(new AnimationClip("Comemora", 1), "Comemora");
            animation.AddClip(new AnimationClip("IdleFinal", 2), "IdleFinal");
            frota.AddComponent<FrotaComemora>();
            With<ResultadoScreen>("Screen");
            ResultadosPontos resultados = With<ResultadosPontos>("Resultados");
            resultados.distancia = Text("Distancia").gameObject;
            resultados.distancia.AddComponent<FinalDistancia>();
            resultados.papel = Text("Papel").gameObject;
            resultados.papel.AddComponent<FinalPapel>();
            if (extra != null) extra();
        });
        Host.Load(LevelManager.RESULTADO);
    }

    static string Text(GameObject go) { return go.GetComponent<SpriteText>().Text; }

    [Fact]
    public void ResultsCountUpDistanceAndHomeworkWhileTheRecordIsCelebrated()
    {
        // The run's distance of 50 equals the saved record of 50.
        Save.Instance().AddToSave(50);
        Save.Instance().AddDistanciaSavePopUp(50);
        Save.Instance().AddPontosPapelSavePopUp(3);
        Resultado();
        // Halfway through, the distance text is strictly between 0 and 50, while the counting
        // sound and the score music are playing.
        Host.Run(2.5f);
        int halfway = int.Parse(Text(GameObject.Find("Distancia")).TrimEnd('m'));
        Assert.InRange(halfway, 1, 49);
        Assert.Contains(SoundList.SFX.CONTAGEM_DE_PONTOS_SINGLE, Played(0.2f));
        Assert.Contains(SoundList.MUSIC.SCORE, Played(0.5f));
        Assert.True(GameObject.Find("Frota").animation.IsPlaying("IdleFinal"));
        // Once the count reaches 50m and 3, the counting sound flag is off again.
        Host.Run(2.7f);
        Assert.Equal("50m", Text(GameObject.Find("Distancia")));
        Assert.Equal("3", Text(GameObject.Find("Papel")));
        Assert.False(Get<bool>(GameObject.Find("Distancia").GetComponent<FinalDistancia>(), "tocandoSom"));
    }

    [Fact]
    public void DoubleTapSkipsTheCount()
    {
        // The record of 500 is above the run's 40.
        Save.Instance().AddToSave(500);
        Save.Instance().AddDistanciaSavePopUp(40);
        Save.Instance().AddPontosPapelSavePopUp(6);
        Resultado();
        Host.Run(0.5f);
        Assert.True(GameObject.Find("Frota").animation.IsPlaying("IdleFinal"));
        // One tap on the character does not finish the count.
        Tap(GameObject.Find("Frota"));
        Assert.NotEqual("40m", Text(GameObject.Find("Distancia")));
        // A second tap jumps both texts to their final values. The extra 5 seconds afterwards show
        // that counting does not start again.
        Tap(GameObject.Find("Frota"));
        Assert.Equal("40m", Text(GameObject.Find("Distancia")));
        Assert.Equal("6", Text(GameObject.Find("Papel")));
        Host.Run(5f);
        Assert.Equal("40m", Text(GameObject.Find("Distancia")));
    }

    [Fact]
    public void NameFieldKeepsTenLettersDigitsAndSpacesAndKnowsWhenEmpty()
    {
        ImputObject imput = null;
        Scene(() =>
        {
            MainCamera();
            imput = Box("Nome", new Vector3(0, 0, 10)).AddComponent<ImputObject>();
            imput.gameObject.AddComponent<SpriteText>();
            imput.nullName = Text("Placeholder");
        });
        // No keyboard is opened until the field is tapped. While the field is empty its text
        // renderer is hidden.
        Host.Step();
        Assert.Null(Get<TouchScreenKeyboard>(imput, "keyboard"));
        Assert.True(imput.IsEmpty());
        Assert.False(imput.playerName.renderer.enabled);
        // An empty or all-space entry that is not yet done still counts as empty.
        Tap(imput.gameObject);
        Host.Keyboard("", false);
        Host.Step();
        Assert.True(imput.IsEmpty());
        Assert.Equal(string.Empty, imput.playerName.Text);
        Host.Keyboard("   ", false);
        Host.Step();
        Assert.True(imput.IsEmpty());
        // A completed entry is trimmed to ten characters and then filtered: "Bob!! The " loses its
        // two bangs and becomes "Bob The ".
        Host.Keyboard("Bob!! The Builder", true);
        Host.Step();
        Assert.Equal("Bob The ", imput.playerName.Text);
        Assert.False(imput.IsEmpty());
        // After one completed entry has been taken, a later completed entry changes nothing. The
        // placeholder reads "Enter Name".
        Host.Keyboard("Other", true);
        Host.Step();
        Assert.Equal("Bob The ", imput.playerName.Text);
        Assert.Equal("Enter Name", imput.nullName.Text);
        // RemoveEntradaTexto leaves the keyboard object in place but inactive.
        imput.RemoveEntradaTexto();
        Assert.False(Get<TouchScreenKeyboard>(imput, "keyboard").active);
    }
}

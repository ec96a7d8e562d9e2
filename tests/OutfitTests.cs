/*
 * Tests the costume-selection scene and the costume rules behind it. Outfits builds the scene's
 * objects by hand, loads it and lets it settle; each test then drives it with taps, drags or
 * direct calls and reads back name texts, counters, star objects, colors and saved material ids.
 * Unlock checks read progress totals held in Save, so the order in which a test adds distance and
 * homework decides which costumes open. The last two tests skip the screen and call the unlock and
 * material components directly.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class OutfitTests : GameTest
{
    /// <summary>
    /// Each button box sits at height -3, and Next and Back are placed 2 units either side of
    /// centre so that Tap can hit each one on its own.
    /// </summary>
    static Buttons Button(string name, Buttons.BOTAO_TYPE type, float x)
    {
        Buttons b = Box(name, new Vector3(x, -3, 10)).AddComponent<Buttons>();
        b.type = type;
        return b;
    }

    /// <summary>
    /// The builder runs when the scene loads, so every field wired here exists before the scene's
    /// components start. Running 0.1 seconds afterwards lets start-up code set the first name,
    /// counters and meshes before any assertion reads them.
    /// </summary>
    static void Outfits()
    {
        MaterialsPrefab();
        Host.Scene(LevelManager.OUTFITS, () =>
        {
            MainCamera().GetComponent<Camera>().orthographic = true;
            Sounds();
            With<Valoresoutfit>("DESBLOQUEIO");
            GameObject frota = Box("Frota", new Vector3(0, 1, 10));
            frota.tag = "Frota";
            RotateFrota rotate = frota.AddComponent<RotateFrota>();
            // The rotator is given the Frota box's own collider, which is the object that Flick
            // presses and drags on.
            rotate.colliderRotacao = (BoxCollider)frota.collider;
            VerifyQuantNeed counters = With<VerifyQuantNeed>("Contadores");
            counters.dist = Text("Dist");
            counters.distCount = counters.dist.gameObject;
            counters.homeWork = Text("HomeWork");
            counters.homeWorkCount = counters.homeWork.gameObject;
            DoneOutfit done = With<DoneOutfit>("Done");
            done.star = new GameObject("Star");
            done.blueStar = new GameObject("BlueStar");
            OutFitScreen screen = With<OutFitScreen>("Screen");
            screen.nomeBully = Text("NomeBully");
            screen.rotateFrota = rotate;
            Text("OutfitName");
            Button("Next", Buttons.BOTAO_TYPE.NEXTOUTFIT, 2);
            Button("Back", Buttons.BOTAO_TYPE.BACKOUTFIT, -2);
            // The first test shows this mesh gone on costume 0, present and blackened on locked
            // costume 2, and gone again after wrapping back to 0.
            Box("Rocket", new Vector3(0, 4, 10)).AddComponent<MeshOutfit>().type = MeshOutfit.MESH_TYPE.ROCKET;
        });
        Host.Load(LevelManager.OUTFITS);
        Host.Run(0.1f);
    }

    /// <summary>
    /// The screen updates this name text whenever Next or Back changes the costume.
    /// </summary>
    static string Name() { return GameObject.Find("OutfitName").GetComponent<SpriteText>().Text; }

    [Fact]
    public void NextAndBackStepCostumesShowingLocksCountersStarAndMeshes()
    {
        Outfits();
        Assert.Equal("BullyBunny", GameObject.Find("NomeBully").GetComponent<SpriteText>().Text);
        Assert.Null(GameObject.Find("Rocket"));

        // The first Next goes from id 0 to id 1, which is open. The screen saves it, lights Star
        // and plays the click sound.
        Tap(GameObject.Find("Next"));
        Assert.Equal("College Bully", Name());
        Assert.Equal(1, Save.Instance().LoadIdMaterial());
        Assert.True(GameObject.Find("Star").activeSelf);
        Assert.Contains("Next 01", Played(0.2f));

        // Costume 2 has no progress toward it. GetIDMaterial reports the shown id 2, while
        // LoadIdMaterial keeps the last open id 1. Only the distance counter is left, as 0/12000m,
        // and the locked look turns both Frota and Rocket black.
        Tap(GameObject.Find("Next"));
        Host.Step();
        Assert.Equal("Techno Bully", Name());
        Assert.Equal(2, Save.Instance().GetIDMaterial());
        Assert.Equal(1, Save.Instance().LoadIdMaterial());
        Assert.True(GameObject.Find("BlueStar").activeSelf);
        Assert.Equal("0/12000m", GameObject.Find("Dist").GetComponent<SpriteText>().Text);
        Assert.Null(GameObject.Find("HomeWork"));
        Assert.Equal(Color.black, GameObject.Find("Frota").renderer.material.color);
        Assert.Equal(Color.black, GameObject.Find("Rocket").renderer.material.color);

        // Three Backs run 2, 1, 0 and then wrap to 5, which is PurpleRazor. Its homework counter
        // reads 0/1000, and the distance line moves 2 units above it. One Next then wraps 5 back
        // to 0.
        for (int i = 0; i < 3; i++) Tap(GameObject.Find("Back"));
        Assert.Equal("PurpleRazor", Name());
        Assert.Equal("0/1000", GameObject.Find("HomeWork").GetComponent<SpriteText>().Text);
        Assert.Equal(GameObject.Find("HomeWork").transform.position.y + 2, GameObject.Find("Dist").transform.position.y, 3);
        Tap(GameObject.Find("Next"));
        Assert.Equal("BullyBunny", Name());
        Assert.Null(GameObject.Find("Rocket"));
    }

    /// <summary>
    /// Press, drag dx pixels to the right, and release, each on its own frame, so that the scene
    /// sees three separate mouse states.
    /// </summary>
    static void Flick(GameObject target, float dx)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(target.transform.position);
        Host.Mouse(true, p);
        Host.Step();
        Host.Mouse(true, p + new Vector3(dx, 0, 0));
        Host.Step();
        Host.Mouse(false, p + new Vector3(dx, 0, 0));
        Host.Step();
    }

    [Fact]
    public void FiveQuickFlicksTurnAnUnlockedCostumePixel()
    {
        Outfits();
        GameObject frota = GameObject.Find("Frota");
        // The short 10-pixel flick neither counts nor clears the run of long flicks, so after it
        // the id is still 0. The next long flick is the fifth and turns costume 0 into its pixel
        // id 6666.
        for (int i = 0; i < 4; i++) Flick(frota, 200);
        Flick(frota, 10);
        Assert.Equal(0, Save.Instance().LoadIdMaterial());
        Flick(frota, 200);
        Assert.Equal(6666, Save.Instance().LoadIdMaterial());
        Assert.Equal("Pixel Bully", GameObject.Find("NomeBully").GetComponent<SpriteText>().Text);
        Assert.Equal("pixel", frota.renderer.sharedMaterial.name.Split(' ')[0]);
        Assert.Contains("Movimento Giro 03", Played(0.5f));
        // After 1.1 seconds the turn started by the flicks has settled at 180 degrees around y.
        Host.Run(1.1f);
        Assert.Equal(180, frota.transform.eulerAngles.y, 1);

        // Five long flicks spaced 1.1 seconds apart leave the pixel id in place.
        for (int i = 0; i < 5; i++) { Flick(frota, 200); Host.Run(1.1f); }
        Assert.Equal(6666, MaterialsForChange.Instance().idMaterial);
    }

    [Fact]
    public void UnlockRulesTakeEitherTargetForTwoToFourAndBothForFive()
    {
        // No scene is loaded; only the unlock component is created, and its check is called
        // through a delegate.
        Valoresoutfit valores = With<Valoresoutfit>("DESBLOQUEIO");
        Func<int, bool> open = valores.VerificaAbilitado;
        // With all totals at zero, ids 0, 1 and the pixel id 6666 are open, while 2 and 4 are not.
        Assert.True(open(0) && open(1) && open(6666));
        Assert.False(open(2));
        Assert.False(open(4));
        // 400 homework alone opens 4, showing that one target is enough there.
        Save.Instance().AddPapelSomaSave(400);
        Assert.True(open(4));
        Assert.False(open(5));
        // After the failed check on 5, the locked value reads 50000. That is the distance that
        // later opens 5 only once homework also reaches 1000.
        Assert.Equal(50000, valores.materialAtualBloqueado);
        Save.Instance().AddDistanciaSomaSave(50000);
        Assert.True(open(2) && open(3));
        Assert.False(open(5));
        Save.Instance().AddPapelSomaSave(600);
        Assert.True(open(5));
        // With p_robo at 10 and the distance total cut from 50000 to 5000, costume 2 still opens
        // through its homework side.
        valores.p_robo = 10;
        Save.Instance().AddDistanciaSomaSave(-45000);
        Assert.True(open(2));
        // With no argument the name is that of the last id checked, 2. Passing the pixel id 3000
        // gives the pixel costume's name.
        Assert.Equal("Techno Bully", valores.GetAtualName());
        Assert.Equal("Pixel Bully", valores.GetAtualName(3000));
    }

    [Fact]
    public void MaterialIdsWrapAndPixelIdsTurnBackToTheirBase()
    {
        MaterialsPrefab();
        Scene(() =>
        {
            With<Valoresoutfit>("DESBLOQUEIO");
            Box("Frota", Vector3.zero).tag = "Frota";
            VerifyQuantNeed counters = With<VerifyQuantNeed>("Contadores");
            counters.dist = Text("D");
            counters.distCount = counters.dist.gameObject;
            counters.homeWork = Text("H");
            counters.homeWorkCount = counters.homeWork.gameObject;
        });
        MaterialsForChange materials = MaterialsForChange.Instance();
        // Setting the id wraps it into 0 to 5: -1 becomes 5 and 6 becomes 0.
        materials.idMaterial = -1;
        Assert.Equal(5, materials.idMaterial);
        materials.idMaterial = 6;
        Assert.Equal(0, materials.idMaterial);
        // 3000 is not wrapped and selects the pixel material.
        materials.idMaterial = 3000;
        Assert.Equal("pixel", materials.materialAtual.name);

        // With 3000 saved, Init shows the base id 3, while InitToGame keeps 3000 for play.
        Save.Instance().SaveIDMaterial(3000);
        materials.Init();
        Assert.Equal(3, materials.idMaterial);
        materials.InitToGame();
        Assert.Equal(3000, materials.idMaterial);
        // Stepping from a pixel id lands on its base instead of moving on. 3000 with +1 gives 3,
        // and 6666 with -1 gives 0.
        materials.TrocaMaterial(1);
        Assert.Equal(3, materials.idMaterial);
        materials.SetMaterialByID(6666);
        materials.TrocaMaterial(-1);
        Assert.Equal(0, materials.idMaterial);
    }
}

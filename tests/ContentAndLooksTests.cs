/*
 * Checks, as xUnit facts on GameTest, how the game loads and caches content, builds textures and
 * sprites from image byte files, finds resources by name, applies material looks, scrolls material
 * textures over time and reads screen sizes. Each test registers resources through Host or builds
 * a scene with Scene, With and Box, advances frames with Host.Step or Host.Run, and then asserts
 * on objects found by name. ImageBytes feeds the content and image tests, while Textures and
 * LooksScene share the setup of the two look tests.
 */
using System.Collections.Generic;
using System.Linq;
using LanlaTec;
using UnityEngine;
using Xunit;

public class ContentAndLooksTests : GameTest
{
    /// <summary>A PNG header of the given size, then the SIZE tag the game's byte files carry.</summary>
    static TextAsset ImageBytes(int w, int h)
    {
        List<byte> bytes = new List<byte> { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82 };
        // Width and height are each written as four big-endian bytes with only the low 16 bits
        // filled in, so 300 becomes 0, 0, 1, 44, and sizes above 65535 lose their high bits.
        bytes.AddRange(new byte[] { 0, 0, (byte)(w >> 8), (byte)w, 0, 0, (byte)(h >> 8), (byte)h });
        bytes.AddRange(System.Text.Encoding.ASCII.GetBytes("SIZE" + w + "." + h));
        return new TextAsset(bytes.ToArray());
    }

    [Fact]
    public void ContentLoadsCachesConvertsAndUnloads()
    {
        AudioClip clip = AudioClip.Create("Hit", 100, 1, 100, false);
        Host.Resource("Sons/Hit", clip);
        Host.Resource("Sprite Atlases Bytes/logo_reload", ImageBytes(300, 120));
        Host.Resource("Sprite Atlases Bytes/plain", new TextAsset("no size here"));

        // Load returns the registered object only when its type matches, and a wrong type or an
        // unknown path gives null.
        Assert.Same(clip, Content.Load<AudioClip>("Sons/Hit"));
        Assert.Null(Content.Load<TextAsset>("Sons/Hit"));
        Assert.Null(Content.Load<AudioClip>("Sons/Nada"));
        // Registering a new clip under the same path leaves Load returning the first one until
        // Unload clears the cache.
        Host.Resource("Sons/Hit", AudioClip.Create("Hit", 100, 1, 100, false));
        Assert.Same(clip, Content.Load<AudioClip>("Sons/Hit"));
        Content.Unload();
        Assert.NotSame(clip, Content.Load<AudioClip>("Sons/Hit"));

        // The texture takes the 300 by 120 size from the bytes and is cached like other content,
        // while a byte file without the SIZE tag, or a path holding a clip, gives null.
        Texture2D tex = Content.LoadBytesAsTexture("Sprite Atlases Bytes/logo_reload");
        Assert.Equal(300, tex.width);
        Assert.Equal(120, tex.height);
        Assert.Same(tex, Content.LoadBytesAsTexture("Sprite Atlases Bytes/logo_reload"));
        Assert.Null(Content.LoadBytesAsTexture("Sprite Atlases Bytes/plain"));
        Assert.Null(Content.LoadBytesAsTexture("Sons/Hit"));

        // One step is enough for the viewer to hold the texture in its textura field.
        ContentByteTest viewer = With<ContentByteTest>("Viewer");
        Host.Step();
        Assert.Equal(300, Get<Texture2D>(viewer, "textura").width);
    }

    [Fact]
    public void CreateImageAddsASpriteFromTheBytes()
    {
        Scene(() =>
        {
            MainCamera().GetComponent<Camera>().orthographic = true;
            CreateImage image = With<CreateImage>("Imagem");
            image.imageBytes = ImageBytes(64, 32);
            image.scale = new Vector3(2, 2, 1);
            image.rotation = new Vector3(0, 0, 90);
            CreateImage broken = With<CreateImage>("Quebrada");
            broken.imageBytes = new TextAsset("nothing");
        });
        // The image object is expected to gain a SplashScreenSprite carrying the byte image and
        // the given scale and z rotation, while bytes without a size leave Quebrada without one.
        SplashScreenSprite sprite = GameObject.Find("Imagem").GetComponent<SplashScreenSprite>();
        Assert.Equal(64, sprite.previewImage.width);
        Assert.False(sprite.pixelPerfect);
        Assert.Equal(480, sprite.workingWidth);
        Assert.Equal(new Vector3(2, 2, 1), sprite.transform.localScale);
        Assert.Equal(90, sprite.transform.localEulerAngles.z, 3);
        Assert.Null(GameObject.Find("Quebrada").GetComponent<SplashScreenSprite>());
    }

    [Fact]
    public void InternalAndFakeResourcesFindByName()
    {
        Scene(() =>
        {
            InternalResources holder = With<InternalResources>("Holder");
            holder.objects = new List<Object> { new Texture2D(1, 1) { name = "estrela" } };
            GameObject fake = new GameObject("FakeResources");
            fake.AddComponent<FakeResources>();
            new GameObject("Attack").transform.parent = fake.transform;
        });
        Assert.Equal("INTERNAL_RESOURCES", InternalResources.Instance().name);
        Assert.Equal("estrela", InternalResources.Load("estrela").name);
        Assert.Null(InternalResources.Load("nada"));
        // After setup, the Attack child under FakeResources is expected not to be found by name,
        // yet instantiating Particles/Attack gives an active clone of it. An unknown name gives
        // null.
        Assert.Null(GameObject.Find("Attack"));

        GameObject attack = FakeResources.Instantiate("Particles/Attack");
        Assert.True(attack.activeInHierarchy);
        Assert.Equal("Attack(Clone)", attack.name);
        Assert.Null(FakeResources.Instantiate("Particles/Nada"));
    }

    /// <summary>
    /// Each of the six textures is named after its field, so the look tests can tell from
    /// mainTexture.name which variant was applied.
    /// </summary>
    static TextureList Textures(GameObject manager, string objectName)
    {
        TextureList list = With<TextureList>("Lista");
        list.transform.parent = manager.transform;
        list.objectNames = new List<string> { objectName };
        foreach (string f in new[] { "highNormal", "highGray", "highPixel", "lowNormal", "lowGray", "lowPixel" })
            typeof(TextureList).GetField(f).SetValue(list, new Texture2D(1, 1) { name = f });
        return list;
    }

    static void LooksScene(int material)
    {
        // The material id is saved before Scene builds the objects, and one step follows so the
        // look components have run once before the asserts.
        Save.Instance().SaveIDMaterial(material);
        Scene(() =>
        {
            GameObject manager = new GameObject("TextureManager");
            manager.AddComponent<TextureManager>();
            Textures(manager, "PPLANE1");
            GameObject plane = Box("pPlane1", Vector3.zero);
            plane.AddComponent<Gray>();
            GreyStar star = Box("Star", Vector3.zero).AddComponent<GreyStar>();
            star.starGray = new Texture2D(1, 1) { name = "starGray" };
            GameObject velho = new GameObject("CameraGray");
            velho.AddComponent<PackedSprite>();
            velho.AddComponent<CameraGray>();
            ParticleGray particle = With<ParticleGray>("Particle");
            particle.particleGray = new GameObject("ParticleGray");
        });
        Host.Step();
    }

    [Fact]
    public void GrayLookSwapsTexturesStarCameraAndParticles()
    {
        // Material 4 is expected to give the gray set: the gray plane texture at half red, the
        // star's gray texture, the velho animation and the gray particle shown in place of
        // Particle.
        LooksScene(4);
        Assert.Equal("highGray", GameObject.Find("pPlane1").renderer.material.mainTexture.name);
        Assert.Equal(0.5f, GameObject.Find("pPlane1").renderer.material.color.r);
        Assert.Equal("starGray", GameObject.Find("Star").renderer.material.mainTexture.name);
        Assert.Equal("velho", GameObject.Find("CameraGray").GetComponent<PackedSprite>().currentAnimation);
        Assert.True(GameObject.Find("ParticleGray").activeSelf);
        Assert.Null(GameObject.Find("Particle"));
    }

    [Fact]
    public void OtherLooksKeepTheirTexturesAndSmallPhonesTakeLowOnes()
    {
        // Material 3000 keeps the pixel texture and removes the camera and particle objects that
        // only the gray look uses.
        LooksScene(3000);
        Assert.Equal("highPixel", GameObject.Find("pPlane1").renderer.material.mainTexture.name);
        Assert.Null(GameObject.Find("CameraGray"));
        Assert.Null(GameObject.Find("ParticleGray"));
        Assert.NotNull(GameObject.Find("Particle"));

        // On Android the manager reports low resolution, so a new plane with temp id 1 takes
        // lowNormal.
        Host.SetPlatform(RuntimePlatform.Android);
        Assert.False(TextureManager.highResolution);
        GameObject plane = Box("pPlane1", Vector3.zero);
        Save.Instance().SetTempIdMaterial(1);
        plane.AddComponent<Gray>();
        Assert.Equal("lowNormal", plane.renderer.material.mainTexture.name);
    }

    [Fact]
    public void WaterAndRecordMaterialsScrollWithTime()
    {
        Material water = new Material(Shader.Find("Diffuse"));
        Scene(() =>
        {
            WaterMovement moving = With<WaterMovement>("Agua");
            moving.mat = water;
            moving.movX = 0.5f;
            NewRecordMaterial record = Box("Record", Vector3.zero).AddComponent<NewRecordMaterial>();
            record.movY = 2;
        });
        // After one second the offsets equal the speeds, 0.5 in x for the water and 2 in y for the
        // record, because each scrolls by its speed per second. On iPhone a WaterMovement removes
        // itself after one step.
        Host.Run(1f);
        Assert.Equal(0.5f, water.GetTextureOffset("_MainTex").x, 2);
        Assert.Equal(2f, GameObject.Find("Record").renderer.material.GetTextureOffset("_MainTex").y, 1);

        Host.SetPlatform(RuntimePlatform.IPhonePlayer);
        Scene(() => With<WaterMovement>("Parada").mat = water);
        Host.Step();
        Assert.Null(GameObject.Find("Parada").GetComponent<WaterMovement>());
    }

    [Fact]
    public void ResolutionManagerFindsAspectRatioAndSize()
    {
        // Each ratio is the pair of sizes divided by their greatest common divisor: 640 and 960
        // share 320, giving 2 by 3, and 1920 and 1080 share 120, giving 16 by 9.
        Assert.Equal(new Vector2(2, 3), ResolutionManager.GetAspectRatio(640, 960));
        Assert.Equal(new Vector2(4, 3), ResolutionManager.GetAspectRatio(1024, 768));
        Assert.Equal(new Vector2(16, 9), ResolutionManager.GetAspectRatio(1920, 1080));
        Assert.Equal(3.54f, ResolutionManager.inches, 2);
        // Tablet detection follows the screen size, so the default screen is not a tablet while
        // 1536 by 2048 is.
        Assert.False(With<ResolutionManager>("R").isTablet);
        Screen.SetResolution(1536, 2048, true);
        Assert.True(With<ResolutionManager>("R").isTablet);
    }
}

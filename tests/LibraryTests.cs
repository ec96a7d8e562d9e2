/*
 * Tests for the helper libraries the game uses. They cover the XML tree reader and its case-free
 * queries, and the reader that fills public fields of plain objects and components. They also
 * cover saving scene objects to text and loading them back, the order in which listeners receive
 * dispatched events, and sprite animation and mesh layout. Some tests switch the culture to a
 * decimal comma to show that number parsing does not depend on it, and the base constructor puts
 * back the invariant culture for the next test.
 */
using System.Collections.Generic;
using System.Linq;
using BrileLia.Scene;
using BrileLia.XML;
using ElroBex.Events;
using LanlaTec;
using UnityEngine;
using Xunit;

public class XmlItem { public string name; public int count; public float ratio; public bool ignored; }

public class XmlStats : MonoBehaviour { public int vida; public string nome; }

public class LibraryTests : GameTest
{
    const string Xml = "<?xml version=\"1.0\"?><root><item><name>a</name><count>3</count></item><item><name>b</name></item><flag>False</flag></root>";

    [Fact]
    public void XmlFileReadsTheTreeAndItsQueries()
    {
        XMLFile file = XMLFile.Read(Xml);
        // Node names match without regard to case. Indexing by name gives the first matching node,
        // while its nodeCount counts every sibling with that name.
        Assert.Equal(2, file["Item"].nodeCount);
        Assert.Equal("a", file["item"]["name"].Value);
        Assert.Equal(3, file["item"]["count"].iValue);
        Assert.Equal("b", file["item"][1]["NAME"].Value);
        Assert.False(file["flag"].bValue);
        Assert.True(file["item"][1]["name"].HasValue);
        // A missing name at the top gives an empty node with a count of zero. A missing child
        // under a node gives null instead, and an empty file gives null too.
        Assert.Equal(0, file["missing"].nodeCount);
        Assert.Null(file["item"][0]["missing"]);
        Assert.Null(new XMLFile()["item"]);

        // Comments are skipped. Self-closing elements and elements with attributes still count as
        // child nodes, in document order.
        file = XMLFile.Read("<root><!-- list --><item><empty/><tag kind=\"x\" /><name>a</name></item><item><name>b</name></item></root>");
        Assert.Equal(2, file["item"].nodeCount);
        // Node names are reported in upper case, whatever case the text used.
        Assert.Equal(new[] { "EMPTY", "TAG", "NAME" }, Enumerable.Range(0, 3).Select(i => file["item"][0].GetNodeAt(i).Name));
        // An empty self-closing element reads as an empty string, not null.
        Assert.Equal("", file["item"]["empty"].Value);
        Assert.Equal("b", file["item"][1]["name"].Value);
    }

    /// <summary>A culture that writes and reads numbers with a decimal comma.</summary>
    static void DecimalComma()
    {
        // Cloning the invariant culture and changing only the decimal separator leaves every other
        // format the same. Under this culture, "1.5" would not read as one and a half if the
        // current culture were used.
        System.Globalization.CultureInfo comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        System.Globalization.CultureInfo.CurrentCulture = comma;
    }

    [Fact]
    public void XmlCoreReaderFillsPublicFieldsOfObjectsAndComponents()
    {
        DecimalComma();
        // Without an element name, the reader picks elements named after the type. Fields missing
        // from an element keep their defaults.
        List<XmlItem> items = XMLCoreReader.Read<XmlItem>("<root><XmlItem><name>x</name><count>2</count><ratio>1.5</ratio></XmlItem><XmlItem><name>y</name></XmlItem></root>");
        Assert.Equal(new[] { "x", "y" }, items.Select(i => i.name));
        Assert.Equal(2, items[0].count);
        Assert.Equal(1.5f, items[0].ratio);
        // With an element name given, only the item elements are read. The flag element beside
        // them is ignored.
        items = XMLCoreReader.Read<XmlItem>(Xml, "item");
        Assert.Equal(new[] { "a", "b" }, items.Select(i => i.name));
        Assert.Equal(3, items[0].count);

        GameObject go = new GameObject("Stats");
        go.AddComponent<XmlStats>();
        TextAsset data = new TextAsset("<root><monstro><vida>3</vida><nome>um</nome></monstro><monstro><vida>9</vida></monstro></root>");
        // The index picks the second monstro element, so vida becomes 9 and not 3.
        Assert.True(XMLCoreReader.PopulateObject(go, data, "XmlStats", "monstro", 1));
        Assert.Equal(9, go.GetComponent<XmlStats>().vida);
        // Population fails, returning false, when no component has the given name or when a value
        // cannot be converted, as "x" into an int.
        Assert.False(XMLCoreReader.PopulateObject(go, data, "Missing", "monstro", 0));
        Assert.False(XMLCoreReader.PopulateObject(go, new TextAsset("<root><monstro><vida>x</vida></monstro></root>"), "XmlStats", "monstro", 0));
    }

    /// <summary>
    /// Registers a prefab at the path with the given tag, a box collider and a SceneObject carrying
    /// the id. The loader looks objects up by this id when it reads a level back.
    /// </summary>
    static SceneObject Prototype(string path, int id, string tag)
    {
        SceneObject proto = null;
        Host.Prefab(path, go => { go.tag = tag; go.AddComponent<BoxCollider>(); proto = go.AddComponent<SceneObject>(); proto.id = id; });
        return proto;
    }

    [Fact]
    public void SavedLevelLoadsBackWithNamesPositionsArgsAndHierarchy()
    {
        DecimalComma();
        Prototype("LevelEditor/Caixa", 1, "Untagged");
        Prototype("LevelEditor/Final", 2, "final");
        SceneObject parent = ((GameObject)Object.Instantiate(Resources.Load("LevelEditor/Caixa"))).GetComponent<SceneObject>();
        parent.name = "Banco";
        parent.transform.position = new Vector3(12.5f, 220, 40);
        parent.SetHierarchyID(0);
        SceneObject child = ((GameObject)Object.Instantiate(Resources.Load("LevelEditor/Final"))).GetComponent<SceneObject>();
        child.name = "Fim";
        child.transform.parent = parent.transform;
        child.transform.position = new Vector3(12, 225, 90);
        child.transform.eulerAngles = new Vector3(0, 90, 0);
        child.SetHierarchyID(1);
        // The child's parent id points at the parent's hierarchy id. This is what lets the loader
        // rebuild the nesting from flat text.
        child.SetHierarchyParentID(0);
        child.argument3 = "rapido";
        Assert.Equal(new[] { parent, child }, SceneObject.GetAllEditorObjectInScene().OrderBy(o => o.GetHierarcyID()));
        // Objects placed in the scene must not show up among the asset prototypes.
        Assert.DoesNotContain(SceneObject.GetAllEditorObjectInAssets(), o => o == parent || o == child);

        TextAsset level = new TextAsset("<level>\n" + parent.GetSaveInfo() + "\n" + child.GetSaveInfo() + "\n</level>") { name = "Fase1" };
        // Destroying the parent takes the child with it. The step lets both go before the level is
        // loaded from text alone.
        Object.Destroy(parent.gameObject);
        Host.Step();

        // The root is named after the text asset. Each object is found under its parent by the
        // name it was saved with.
        GameObject root = SceneObject.LoadLevel(level, true);
        Assert.Equal("Fase1", root.name);
        Transform banco = root.transform.Find("Banco");
        Transform fim = banco.Find("Fim");
        // Under the decimal-comma culture, 12.5 still round-trips exactly, so the save format does
        // not follow the current culture.
        Assert.Equal(new Vector3(12.5f, 220, 40), banco.position);
        Assert.Equal(new Vector3(12, 225, 90), fim.position);
        Assert.Equal(90, fim.eulerAngles.y, 3);
        // The tag and id come from the Final prototype and not from the saved object.
        Assert.Equal("final", fim.tag);
        SceneObject loaded = fim.GetComponent<SceneObject>();
        Assert.Equal("rapido", loaded.argument3);
        Assert.Equal(2, loaded.id);
        Assert.Equal(1, loaded.GetHierarcyID());

        // Given a name, LoadLevel returns just that object, or null if no saved object has the
        // name.
        Assert.Equal("Fim", SceneObject.LoadLevel(level, true, "Fim").name);
        Assert.Null(SceneObject.LoadLevel(level, true, "Nada"));
    }

    [Fact]
    public void EventListenerAddsRemovesAndDispatchesNewestFirst()
    {
        EventListener listener = With<EventListener>("Listener");
        List<string> calls = new List<string>();
        EventFunction first = e => calls.Add("first " + (e.target == listener));
        EventFunction second = e => calls.Add("second");
        listener.AddEventListener("GO", first);
        listener.AddEventListener("GO", second);
        listener.AddEventListener("OTHER", second);

        listener.DispatchEvent(new ReloadEvent("GO"));
        // Listeners of one type run newest first, and the event's target is the listener it was
        // dispatched on.
        Assert.Equal(new[] { "second", "first True" }, calls);

        calls.Clear();
        listener.DispatchEvent(new ReloadEvent("GO"), true);
        // With the flag set, only the newest listener runs.
        Assert.Equal(new[] { "second" }, calls);

        calls.Clear();
        listener.RemoveEventListener("GO", second);
        // Removing one listener leaves the other in place. Dispatching a type that has no
        // listeners calls nothing.
        listener.DispatchEvent(new AddItemToSaveEvent(4) { });
        listener.DispatchEvent(new ReloadEvent("GO"));
        Assert.Equal(new[] { "first True" }, calls);

        calls.Clear();
        EventFunction once = null;
        once = e => { calls.Add("once"); listener.RemoveEventListener("GO", once); };
        listener.AddEventListener("GO", once);
        listener.AddEventListener("GO", once);
        listener.DispatchEvent(new ReloadEvent("GO"));
        // Adding the same function twice still runs it once. A listener that removes itself during
        // dispatch does not stop the older listener from running.
        Assert.Equal(new[] { "once", "first True" }, calls);
    }

    static SplashScreenSpriteAnimation Animation(string name, int frames, int fps, int loop)
    {
        // Builds an animation of the given number of blank 96 by 48 frames named name0, name1 and
        // so on.
        SplashScreenSpriteAnimation a = new SplashScreenSpriteAnimation { name = name, fps = fps, loop = loop };
        for (int i = 0; i < frames; i++) a.frames.Add(new Texture2D(96, 48) { name = name + i });
        return a;
    }

    [Fact]
    public void SpritePlaysQueuesPausesAndResumesAnimations()
    {
        MainCamera().GetComponent<Camera>().orthographic = true;
        SplashScreenSprite sprite = With<SplashScreenSprite>("Sprite");
        sprite.transform.position = new Vector3(0, 0, 10);
        sprite.SplashScreenSpriteAnimations.Add(Animation("walk", 3, 10, 1));
        sprite.SplashScreenSpriteAnimations.Add(Animation("idle", 1, 10, 0));
        List<string> completed = new List<string>();
        sprite.onAnimationComplete = a => completed.Add(a.name);

        Assert.True(sprite.PlayAnimation("walk"));
        // An unknown animation name returns false. Playing the current animation again is
        // accepted.
        Assert.False(sprite.PlayAnimation("run"));
        Assert.True(sprite.PlayAnimation("walk"));
        Assert.True(sprite.PlayAnimationQueue("idle"));
        Host.Run(0.12f);
        // At 10 frames per second, 0.12 s reaches frame 1, and the material shows that frame's
        // texture.
        Assert.Equal(1, sprite.currentFrame);
        Assert.Equal("walk1", sprite.renderer.sharedMaterial.mainTexture.name);

        sprite.Pause();
        Host.Run(0.3f);
        // While paused, the frame does not move, however much time passes.
        Assert.Equal(1, sprite.currentFrame);
        sprite.Resume();
        Host.Run(0.3f);
        // Three frames at 10 fps take 0.3 s, so walk ends once and the queued idle takes over.
        Assert.Equal(new[] { "walk" }, completed);
        Assert.Equal("idle", sprite.GetCurrentAnimation().name);

        sprite.PlayAnimation("walk");
        Host.Run(0.4f);
        // After walk plays out again with nothing queued, no animation is current and the sprite
        // stops.
        Assert.Null(sprite.GetCurrentAnimation());
        Assert.False(sprite.isPlaying);
    }

    [Fact]
    public void SpriteMeshFollowsAlignmentAndWorkingWidth()
    {
        MainCamera().GetComponent<Camera>().orthographic = true;
        SplashScreenSprite sprite = With<SplashScreenSprite>("Sprite");
        sprite.previewImage = new Texture2D(96, 48);
        Vector3[] centre = sprite.GetComponent<MeshFilter>().mesh.vertices;
        Assert.Equal(-centre[2].x, centre[0].x, 4);
        // The mesh is centred on x by default. 96 pixels at 10/960 units per pixel give a width of
        // exactly 1.
        Assert.Equal(96 * 10f / 960, centre[0].x - centre[2].x, 4);

        sprite.aligment = SpriteAligment.BOTTON_LEFT;
        Vector3[] corner = sprite.GetComponent<MeshFilter>().mesh.vertices;
        // With bottom-left alignment, vertex 3 sits at the origin. A 10-pixel offset then moves it
        // 10 × 10/960 ≈ 0.104 units along x.
        Assert.Equal(0, corner[3].x, 4);
        Assert.Equal(0, corner[3].y, 4);
        sprite.pixelOffSet = new Vector2(10, 0);
        Assert.Equal(10 * 10f / 960, sprite.GetComponent<MeshFilter>().mesh.vertices[3].x, 4);

        SplashScreenSprite scaled = With<SplashScreenSprite>("Scaled");
        scaled.pixelPerfect = false;
        scaled.workingWidth = 320;
        scaled.previewImage = new Texture2D(96, 48);
        Vector3[] wide = scaled.GetComponent<MeshFilter>().mesh.vertices;
        // With pixelPerfect off and a working width of 320, the same texture is expected to come
        // out twice as wide.
        Assert.Equal(2 * (centre[0].x - centre[2].x), wide[0].x - wide[2].x, 3);
    }
}

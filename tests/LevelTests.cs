/*
 * Tests for the level during a run. The tests check that water pieces and tunnels are moved ahead
 * of the runner, that steam turns on at a point, and that colliders and renderers are switched by
 * distance from the runner. They also check that stages built from saved text are placed at the
 * final the runner enters, one after another. Each test builds its objects through the round
 * helpers, moves the runner, steps frames and then reads the positions and flags that result.
 */
using System.Linq;
using BrileLia.Scene;
using UnityEngine;
using Xunit;

public class LevelTests : RoundTest
{
    /// <summary>
    /// Gathers the z of every object found with a T component and sorts them from low to high, so
    /// the asserts can compare positions whatever order the scene search returns them in.
    /// </summary>
    static float[] Z<T>() where T : Component
    {
        return GameObject.FindObjectsOfType(typeof(T)).Cast<T>().Select(t => t.transform.position.z).OrderBy(z => z).ToArray();
    }

    [Fact]
    public void WaterTunnelsAndSteamFollowTheRunner()
    {
        Running(() =>
        {
            Vapor vapor = Box("Cano", new Vector3(12, 230, 200)).AddComponent<Vapor>();
            vapor.vapor = new GameObject("Vapor");
        });
        // At the start there are eight water pieces, spaced 70.3 apart from -200, so the last one
        // is at 292.1. The two tunnels are 842.8 apart.
        Assert.Equal(8, Z<Water>().Length);
        Assert.Equal(-200, Z<Water>()[0], 2);
        Assert.Equal(new[] { 424.5f, 1267.3f }, Z<Tunel>().Select(z => (float)System.Math.Round(z, 1)));
        // GameObject.Find skips inactive objects, so a null result here means the steam object
        // exists but is still off.
        Assert.Null(GameObject.Find("Vapor"));

        MoveTo(20);
        Host.Step();
        Assert.Equal(8, Z<Water>().Length);
        // The count stays at eight while the front piece moves up by one spacing. The back piece
        // is moved to the front: -200 + 70.3 = -129.7 at the back, and 292.1 + 70.3 = 362.4 at the
        // front.
        Assert.Equal(-129.7f, Z<Water>()[0], 1);
        Assert.Equal(362.4f, Z<Water>()[7], 1);

        MoveTo(33);
        Host.Step();
        Assert.True(GameObject.Find("Vapor").activeSelf);
        // Once the steam shows, its sound is expected among those started at full volume.
        Assert.Contains(SoundList.SFX.VAPOR, Played(1));

        MoveTo(111);
        Host.Step();
        // The tunnel behind the runner is moved one tunnel spacing past the other one: 1267.3 +
        // 842.8 = 2110.1.
        Assert.Equal(new[] { 1267.3f, 2110.1f }, Z<Tunel>().Select(z => (float)System.Math.Round(z, 1)));
    }

    [Fact]
    public void CollidersAreEnabledNearAndDrawnAheadOfTheRunner()
    {
        GameObject[] boxes = null;
        Round(() =>
        {
            // Boxes sit behind, near, a little ahead and far ahead of the runner. They are
            // parented to the level so the collider manager takes them in.
            boxes = new[] { -100f, 30f, 200f, 400f }.Select(z => Box("Box" + z, new Vector3(12, 230, z))).ToArray();
            foreach (GameObject b in boxes) { b.transform.parent = level.transform; b.AddComponent<Rigidbody>(); }
        });
        Host.Step();
        // Only the near box has its collider on, while both the near box and the box a little
        // ahead are drawn. Boxes behind or far ahead are neither.
        Assert.Equal(new[] { false, true, false, false }, boxes.Select(b => b.collider.enabled));
        Assert.Equal(new[] { false, true, true, false }, boxes.Select(b => b.renderer.enabled));
        Assert.True(boxes[2].rigidbody.isKinematic);

        // Destroying a box that was registered must not break the manager. The count of three
        // below shows that it drops out of the list.
        Object.Destroy(boxes[0]);
        personagem.transform.position = new Vector3(12, 230, 380);
        Host.Step();
        Host.Step();
        Assert.Equal(3, CollidersManager.Instance().colliders.Count);
        Assert.Equal(new[] { false, false, true }, boxes.Skip(1).Select(b => b.collider.enabled));
        Assert.Equal(new[] { false, false, true }, boxes.Skip(1).Select(b => b.renderer.enabled));
        // Moving the runner to z 380 makes the box at 400 the only active one, and it stops being
        // kinematic. The boxes at 30 and 200 are switched off.
        Assert.False(boxes[3].rigidbody.isKinematic);
    }

    /// <summary>
    /// Turns a box at the given z and a final at z 100 into the saved text of a stage. The
    /// instances are destroyed and a frame is stepped, so they are gone before the test scene is
    /// built.
    /// </summary>
    static TextAsset Stage(string name, float boxZ)
    {
        SceneObject box = ((GameObject)Object.Instantiate(Resources.Load("LevelEditor/Caixa"))).GetComponent<SceneObject>();
        box.transform.position = new Vector3(12, 230, boxZ);
        box.SetHierarchyID(0);
        SceneObject final = ((GameObject)Object.Instantiate(Resources.Load("LevelEditor/Final"))).GetComponent<SceneObject>();
        final.transform.position = new Vector3(12, 230, 100);
        final.SetHierarchyID(1);
        string text = "<stage>" + box.GetSaveInfo() + final.GetSaveInfo() + "</stage>";
        Object.Destroy(box.gameObject);
        Object.Destroy(final.gameObject);
        Host.Step();
        return new TextAsset(text) { name = name };
    }

    [Fact]
    public void EnteringAFinalPlacesTheNextStageAheadInTurn()
    {
        Host.Prefab("LevelEditor/Caixa", go => { go.AddComponent<BoxCollider>(); go.AddComponent<MeshRenderer>(); go.AddComponent<SceneObject>().id = 1; });
        Host.Prefab("LevelEditor/Final", go => { go.tag = "final"; go.AddComponent<BoxCollider>(); go.AddComponent<SceneObject>().id = 2; });
        TextAsset[] stages = { Stage("Fase1", 40), Stage("Fase2", 60) };
        GameObject first = null;
        Running(() =>
        {
            With<AddSequence>("Sequencia").stages = stages;
            first = Box("Final", new Vector3(12, 230, 300));
            first.tag = "final";
            first.transform.parent = level.transform;
        });

        // Entering the first final, at z 300, is expected to place the first stage with its root
        // at that z. The stage's pieces are then offset from there: the box at 300 + 40 and the
        // final at 300 + 100.
        Host.Trigger(personagem.gameObject, first.collider);
        GameObject fase1 = GameObject.Find("Fase1");
        Assert.Equal(300, fase1.transform.position.z);
        Assert.Equal(new[] { 300f, 340f, 400f }, fase1.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.position.z).Concat(new[] { 300f }).OrderBy(z => z));
        Assert.Contains(fase1.GetComponentsInChildren<Collider>()[0], CollidersManager.Instance().colliders);
        Host.Step();
        // The new stage's colliders are registered with the manager but are switched off and
        // hidden until the runner comes near them.
        Assert.False(fase1.GetComponentsInChildren<Collider>()[0].enabled);
        Assert.False(fase1.GetComponentsInChildren<MeshRenderer>()[0].enabled);
        personagem.transform.position = new Vector3(12, 230, 300);
        Host.Step();
        Assert.True(fase1.GetComponentsInChildren<Collider>()[0].enabled);
        Assert.True(fase1.GetComponentsInChildren<MeshRenderer>()[0].enabled);

        // Entering the stage's own final, which is the farthest one, places the second stage at z
        // 400. Its box lands at 400 + 60 = 460.
        Host.Trigger(personagem.gameObject, GameObject.FindGameObjectsWithTag("final").OrderBy(f => f.transform.position.z).Last().collider);
        Assert.Equal(400, GameObject.Find("Fase2").transform.position.z);
        Assert.Equal(460, GameObject.Find("Fase2").GetComponentsInChildren<Collider>()[0].transform.position.z);
        Host.Trigger(personagem.gameObject, first.collider);
        // Entering a final a third time brings the first stage back, so the stages cycle in turn
        // and two copies named Fase1 now exist.
        Assert.Equal(2, GameObject.FindObjectsOfType(typeof(Transform)).Count(t => t.name == "Fase1"));
    }
}

/*
 * Keeps a static handle to the interface camera and places objects for either that camera or the
 * main camera. Each placement method moves the object and every active descendant onto the
 * matching layer, so the right camera draws them.
 */
using UnityEngine;

public class GUICamera : MonoBehaviour
{
    private static GUICamera _instance;
    private Camera cam;

    void Awake()
    {
        // The last instance to wake becomes the one the static camera property reads; before any
        // Awake, that property fails on a null instance.
        _instance = this;
        cam = GetComponent<Camera>();
        gameObject.name = "GUICamera";
    }

    public static Camera camera
    {
        get { return _instance.cam; }
    }

    public static void ShowAtMain(GameObject go, Vector3 position, bool attach)
    {

        // When attaching, parenting to the main camera makes the object follow that camera. The
        // position set below is still a world position.
        if (attach)
        {
            go.transform.parent = Camera.mainCamera.transform;
        }

        Transform[] _childs = go.GetComponentsInChildren<Transform>();
        for (int i = 0; i < _childs.Length; i++)
        {
            // Layer 0 is the default layer, so the main camera can draw the whole hierarchy.
            _childs[i].gameObject.layer = 0;
        }


        go.transform.position = position;
    }

    public static void Show(GameObject go, Vector2 viewPortPosition)
    {

        Transform[] _childs = go.GetComponentsInChildren<Transform>();
        for (int i = 0; i < _childs.Length; i++)
        {
            // Every transform under the object, including its root, is moved to layer 11 before
            // positioning.
            _childs[i].gameObject.layer = 11;
        }

        // The Vector2 becomes a viewport point at depth 0, so the world point lies on the camera's
        // own plane. For a camera facing along z at z = -10, worldPos.z is -10, and the
        // subtraction below moves it to 0.
        Vector3 worldPos = camera.ViewportToWorldPoint(viewPortPosition);
        worldPos.z -= camera.transform.position.z;

        go.transform.position = worldPos;
    }

}

/*
 * Keeps a list of registered colliders and, every frame, switches each one on or off and shows or
 * hides its meshes according to how far along z it lies from the character in InGameScene.
 * Colliders are registered through AddAllChilds. Update first drops destroyed entries with
 * RemoveNulls, then applies SetEnable and SetVisible to each remaining collider. Access goes
 * through the singleton that Instance creates on first use.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollidersManager : MonoBehaviour
{

    public const float DISTANCIA_MINIMA = 70f;
    public const float DISTANCIA_MINIMA_INVISIVEL_POS = 70f;
    public const float DISTANCIA_MAXIMA_INVISIVEL_NEG = -250f;

    private static CollidersManager _instance = null;

    private List<Collider> _colliders;
    

    /// <summary>
    /// On the first call this creates a GameObject carrying this component, and it returns that
    /// same component afterwards.
    /// </summary>
    public static CollidersManager Instance()
    {
        if (_instance == null) {
            GameObject go = new GameObject("CollidersManager");
            _instance = go.AddComponent<CollidersManager>();
        }
        return _instance;
    }

    int count;

    void Awake()
    {
        count = 0;
    }

    public List<Collider> colliders
    {
        get{
            if (_colliders == null) {
                _colliders = new List<Collider>();
            }
            return _colliders;
        }
    }

    public void AddAllChilds(GameObject go)
    {
        // Inactive children are included. Nothing checks for duplicates, so registering the same
        // object twice lists its colliders twice.
        colliders.AddRange(go.GetComponentsInChildren<Collider>(true));
    }

    /// <summary>
    /// With d the character's z less the collider's z, a collider is enabled while d is within
    /// DISTANCIA_MINIMA either way, and drawn from DISTANCIA_MAXIMA_INVISIVEL_NEG (ahead) to
    /// DISTANCIA_MINIMA_INVISIVEL_POS (behind).
    /// </summary>
    void Update()
    {
        RemoveNulls();
        float z = InGameScene.Instance().personagem.transform.position.z;
        for (int i = 0; i < colliders.Count; i++) {
            float d = z - colliders[i].transform.position.z;
            // For example, a character at z 0 and a collider at z 100 give d = -100, so the
            // collider is disabled but still drawn, because -250 < -100.
            SetEnable(colliders[i], d > -DISTANCIA_MINIMA && d < DISTANCIA_MINIMA);
            SetVisible(colliders[i], d > DISTANCIA_MAXIMA_INVISIVEL_NEG && d < DISTANCIA_MINIMA_INVISIVEL_POS);
        }
    }

    public void RemoveNulls()
    {
        if (colliders.Count < 1) {
            return;
        }
        // Walking backwards lets RemoveAt shrink the list without skipping the entry that slides
        // into the freed index. Unity's null comparison also catches destroyed colliders.
        for (int i = colliders.Count - 1; i >= 0; i--) {
            if (colliders[i] == null || colliders[i].gameObject == null) {
                colliders.RemoveAt(i);
            }
        }
    }
    
    void SetVisible(Collider collider, bool val)
    {
        // Only active renderers are found, and this lookup runs again for every collider each
        // frame.
        MeshRenderer[] childsMesh = collider.gameObject.GetComponentsInChildren<MeshRenderer>();
        
        for (int a = 0; a < childsMesh.Length; a++) {
            childsMesh[a].enabled = val;
        }
    }
    
    void SetEnable(Collider collider, bool val)
    {
        // The component is only changed when its state differs. A disabled collider's Rigidbody
        // becomes kinematic, so physics stops moving it.
        if (collider.enabled != val) {
            collider.enabled = val;
            Rigidbody rigid = collider.GetComponent<Rigidbody>();
            if (rigid != null) {
                rigid.isKinematic = !val;
            }
        }
    }
}

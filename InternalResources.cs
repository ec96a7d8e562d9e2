using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Looks up objects by name in a list set on a component named INTERNAL_RESOURCES. Instance creates
/// a bare holder object on first use when none exists in the scene.
/// </summary>
public class InternalResources : MonoBehaviour {

    public List<Object> objects; 

    private static InternalResources _instance = null;

    void Awake()
    {
        // The last instance to wake replaces the static one.
        _instance = this;
        gameObject.name = "INTERNAL_RESOURCES";
    }

    public static InternalResources Instance()
    {
        if (_instance == null)
        {
            GameObject o = new GameObject();
            _instance = o.AddComponent<InternalResources>();
        }

        return _instance;
    }

    /// <summary>
    /// Linear search on exact, case-sensitive names: the first match is returned, and null when
    /// there is no match.
    /// </summary>
    public static Object Load(string name)
    {
        List<Object> list = Instance().objects;
        for (int i = 0; i < list.Count; i++ )
        {
            if (list[i].name == name)
                return list[i];
        }

        return null;
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the TextureList children of one persistent object and picks textures for scene objects by
/// name. The choice of normal, gray or pixel variant comes from the saved material id, and the high
/// or low size from the device screen. Gray and other scripts read it through the static instance
/// set in Awake.
/// </summary>
public class TextureManager : MonoBehaviour {

    public static TextureManager _instance = null;
    public static TextureManager Instance()
    {
        return _instance;
    }

    public List<TextureList> list;

    void Awake () 
	{
        // The object persists across scene loads, so the list is gathered only once.
        DontDestroyOnLoad(gameObject);

        _instance = this;

        GetAllTextureList();
	}

    private void GetAllTextureList()
    {
        list = new List<TextureList>();
        list.AddRange(transform.GetComponentsInChildren<TextureList>());
    }
	
    public bool isGray
    {
        get
        {
            return Save.Instance().GetIDMaterial () == 4;
        }
    }

    public Texture2D GetTexture( GameObject go )
    {
        int idMaterial = Save.Instance().GetIDMaterial();
        // Names are compared in upper case, so an object named "pPlane1" matches an entry written
        // "PPLANE1".
        string goName = go.name.ToUpper();

        try
        {
            for (int i = 0; i < list.Count; i++)
            {
                bool contemNaTextura = false;
                for (int j = 0; j < list[i].objectNames.Count; j++)
                {
                    if (list[i].objectNames[j].ToUpper() == goName)
                    {
                        contemNaTextura = true;
                    }
                }

                if (contemNaTextura)
                {
                    // Ids above 100 pick the pixel variant, id 4 picks gray, and every other id
                    // picks normal. The first list entry that contains the name wins.
                    if (idMaterial > 100)
                    {
                        return highResolution ? list[i].highPixel : list[i].lowPixel; 
                    }
                    else if (idMaterial == 4)
                    {
                        return highResolution ? list[i].highGray : list[i].lowGray; 
                    }
                    else
                    {
                        return highResolution ? list[i].highNormal : list[i].lowNormal; 
                    }
                }

            }

        }
        catch
        {
        }

        // Null is returned when no entry contains the name, and also when any exception is thrown
        // during the search.
        return null;
    }

    public static bool highResolution
    {
        get
        {
            // Only iOS and Android devices under 3.8 inches get low-resolution textures; every
            // other platform gets the high ones.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                if (ResolutionManager.inches < 3.8f)
                    return false;
            }
            return true;
        }
    }
}

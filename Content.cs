/*
 * Loads assets from Resources by path and caches them in one static list, so a repeated request
 * for a path returns the stored object instead of loading it again. Load<T> casts whatever
 * Resources returns to T. LoadBytesAsTexture reads a TextAsset whose bytes carry a width and
 * height after a SIZE marker and builds a Texture2D from them. Unload releases every cached object
 * with Resources.UnloadAsset and starts an empty cache. Failures are swallowed and yield null or
 * default.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
/// Cache entry pairing a resource path with the object loaded for it.
/// </summary>
class ContentObject
{
    public string path;
    public System.Object obj;
}

public class Content
{

    /// <summary>
    /// Created on first access through allObjects and searched linearly by path.
    /// </summary>
    static List<ContentObject> _allObjects = null;

    static List<ContentObject> allObjects
    {
        get
        {
            if (_allObjects == null) {
                _allObjects = new List<ContentObject>();
            }
            return _allObjects;
        }
    }

    public static void Unload()
    {
        for (int i = 0; i < allObjects.Count; i++) {
            Resources.UnloadAsset((UnityEngine.Object)allObjects[i].obj);
        }
        // The list is replaced rather than cleared, so later loads for the same paths go back to
        // Resources.
        _allObjects = new List<ContentObject>();
    }

    /// <summary>
    /// A null input yields default(T). A non-null object of the wrong type throws
    /// InvalidCastException.
    /// </summary>
    static T GetObjectAsType<T>(System.Object obj)
    {
        if (obj != null) {
            return (T)obj;
        } else {
            return default(T);
        }
    }

    static byte[] StrToByteArray(string str)
    {
        System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
        return encoding.GetBytes(str);
    }

    static string ByteArrayToStr(byte[] bytes)
    {
        System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
        string result = encoding.GetString(bytes);
        return result;
    }

    public static Texture2D LoadBytesAsTexture(string path)
    {
        try {
            // A cached entry whose object is null is passed over, and a fresh load then appends a
            // second entry for that path.
            for (int i = 0; i < allObjects.Count; i++) {
                if (allObjects[i].path == path) {
                    if (allObjects[i].obj != null) {
                        return GetObjectAsType<Texture2D>(allObjects[i].obj);
                    }
                }
            }

            UnityEngine.Object obj = Resources.Load(path);
            if (obj != null) {
                // A resource that isn't a TextAsset makes this cast throw, and the empty catch
                // turns that into a null result.
                TextAsset asset = (TextAsset)obj;
                if (asset != null) {
                    Texture2D texture = LoadBytesAsTexture(asset);
                    ContentObject contObj = new ContentObject();
                    contObj.path = path;
                    contObj.obj = texture;
                    allObjects.Add(contObj);
                    return texture;
                }
            }
        } catch {

        }
        return null;
    }

    public static Texture2D LoadBytesAsTexture(TextAsset textAsset)
    {
        try
        {
            if (textAsset != null)
            {
                // The bytes are read as ASCII text only to find the size header. The image itself
                // is decoded from the same raw bytes below.
                string str = ByteArrayToStr(textAsset.bytes);
                string[] a = str.Split(new string[] {"SIZE"}, StringSplitOptions.None);
                if (a.Length > 0)
                {
                    // The text after the first SIZE marker is split on dots. For example,
                    // "SIZE256.128." gives "256", "128" and "", so the width is 256 and the height
                    // 128.
                    string[] b = a[1].Split(new string[] { "."}, StringSplitOptions.None);
                    if (b.Length >= 2)
                    {
                        int w = int.Parse(b[0]);
                        int h = int.Parse(b[1]);
                        Texture2D tex = new Texture2D(w, h, TextureFormat.ARGB32, false);
                        // LoadImage decodes PNG or JPG data and resizes the texture to the image's
                        // own dimensions.
                        tex.LoadImage(textAsset.bytes);
                        return tex;
                    }
                }
            }
        }
        catch
        {

        }
        return null;
    }


	public static T Load<T>(string path)
    {
        try {
            for (int i = 0; i < allObjects.Count; i++) {
                if (allObjects[i].path == path) {
                    if (allObjects[i].obj != null) {
                        return GetObjectAsType<T>(allObjects[i].obj);
                    }
                }
            }

            UnityEngine.Object obj = Resources.Load(path);
            if (obj != null) {
                // A wrong type throws here and reaches the catch, which logs the error and falls
                // through to return default(T).
                T conv = (T)(System.Object)obj;


                if (conv != null) {
                    ContentObject contObj = new ContentObject();
                    contObj.path = path;
                    contObj.obj = conv;
                    allObjects.Add(contObj);

                    return GetObjectAsType<T>(contObj.obj);
                }
            }
        } catch {
            Debug.LogError("Can't found file or convert to correct type");
        }
        return GetObjectAsType<T>(null);
    }

}

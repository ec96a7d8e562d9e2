using UnityEngine;



public class ContentByteTest : MonoBehaviour
{

    Texture2D textura;
    
    void Start ()
    {
        textura = Content.LoadBytesAsTexture("Sprite Atlases Bytes/logo_reload");
    }
    
    void OnGUI()
    {
        // Draws at one fifth of the texture's size in the top-left corner, once it has loaded.
        if (textura != null) GUI.DrawTexture(new Rect(0, 0, textura.width / 5, textura.height / 5), textura);
    }
}

using UnityEngine;

/// <summary>
/// On Awake, takes its texture from the shared texture manager by object name, if that manager
/// exists. An object named "pPlane1" is also tinted to half brightness in gray mode, keeping its
/// alpha.
/// </summary>
public class Gray : MonoBehaviour {

	void Awake () {
        if (TextureManager.Instance() != null)
        {
            renderer.material.mainTexture = TextureManager.Instance().GetTexture(gameObject);

            if (gameObject.name == "pPlane1")
            {
                bool isGray = TextureManager.Instance().isGray;
                if (isGray)
                {
                    // Halves only the colour channels and keeps the material's existing alpha.
                    renderer.material.color = new Color(.5f, .5f, .5f, renderer.material.color.a);
                }
            }
        }
	}
}

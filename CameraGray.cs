using UnityEngine;

/// <summary>
/// Keeps this object only when saved material id 4 is active; otherwise it is destroyed right after
/// starting the "velho" animation.
/// </summary>
public class CameraGray : MonoBehaviour {

    void Start()
    {
        PackedSprite sprite = gameObject.GetComponent<PackedSprite>();
        sprite.PlayAnim("velho");
        if ( Save.Instance().LoadIdMaterial() != 4 )
            Destroy(gameObject);
    }
}

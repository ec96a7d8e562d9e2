// Stand-in for the sprite GUI package's SpriteText and PackedSprite: they keep their text or
// animation name and draw nothing.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SpriteText : MonoBehaviour
{
    public float characterSize = 1;
    public string Text { get; set; } = string.Empty;

    /// <summary>Width in world units of the text at this character size.</summary>
    public float GetWidth(string text) { return text.Length * characterSize * transform.lossyScale.x; }
}

[RequireComponent(typeof(MeshRenderer))]
public class PackedSprite : MonoBehaviour
{
    public string currentAnimation { get; private set; }
    public void PlayAnim(string name) { currentAnimation = name; }
}

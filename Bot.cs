using UnityEngine;

/// <summary>
/// Marks a nerd runner; StateAttack looks these up when the character swings.
/// </summary>
public class Bot : MonoBehaviour {
}

using UnityEngine;

/// <summary>
/// Holds the cheat flag that Save and the buttons read; nothing in the game turns it on.
/// </summary>
public class Cheat : MonoBehaviour
{
	public bool usingCheat;

	private static Cheat instance = null;

	public static Cheat Instance(){
		if (instance == null){
			GameObject cheatInstance = new GameObject("CHEAT_INSTANCE");
			DontDestroyOnLoad(cheatInstance);
			instance = cheatInstance.AddComponent<Cheat>();
		}
		return instance;
	}
}

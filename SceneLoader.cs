/*
 * Waits delay seconds after Awake, then loads the scene named sceneToLoad asynchronously through
 * LevelManager.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour {
	
	public float delay;
	public string sceneToLoad;

    void Awake()
    {
        Invoke("ChangeScene", delay);
    }

    private void ChangeScene()
    {
        LevelManager.LoadLevelAsync(sceneToLoad);
    }
}

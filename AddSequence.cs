using UnityEngine;
using BrileLia.Scene;

/// <summary>
/// Endless level: each "final" trigger the character enters adds the next saved stage ahead,
/// going back to the first after the last.
/// </summary>
public class AddSequence : MonoBehaviour {
	public TextAsset[] stages;

	private int proximoStage = 0;

	/// <summary>
	/// Last awakened AddSequence wins.
	/// </summary>
	private static AddSequence _instance = null;

	void Awake(){
		_instance = this;
	}

	public static AddSequence Instance(){
		return _instance;
	}

	public void AddStage(){
		// The stage starts where the farthest "final" stood before it was loaded.
		float finalZ = 0;
		GameObject[] finais = GameObject.FindGameObjectsWithTag("final");
		for(int i = 0; i < finais.Length; i++){
			if(finais[i].transform.position.z > finalZ){
				finalZ = finais[i].transform.position.z;
			}
		}

		GameObject stage = SceneObject.LoadLevel(stages[proximoStage], true);
		proximoStage = (proximoStage + 1) % stages.Length;

		stage.transform.position = new Vector3(stage.transform.position.x, stage.transform.position.y, finalZ);
		CollidersManager.Instance().AddAllChilds(stage);
	}
}

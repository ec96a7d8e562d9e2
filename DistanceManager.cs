/*
 * Lazily created singleton that, each frame, takes each registered DistanceAction's z offset from
 * InGameScene's personagem and runs at most one due action per object, dropping objects whose
 * lists are empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class DistanceManager : MonoBehaviour {

	static DistanceManager _instance = null;
	public static DistanceManager Instance(){
		if(_instance == null || _instance.gameObject == null){
			GameObject go = new GameObject("DistanceManager");
			_instance = go.AddComponent<DistanceManager>();
		}
		return _instance;
	}


	List<DistanceAction> _objs = null;
	public List<DistanceAction> objs{
		get{
			if(_objs == null)
				_objs = new List<DistanceAction>();
			return _objs;
		}
	}

	void Update(){
		if(objs.Count > 0){
			float mainPos = InGameScene.Instance().personagem.transform.position.z;
			// Walking backwards lets objs.RemoveAt(i) run without skipping the next entry.
			for(int i = objs.Count -1; i >= 0; i--){
				float dist = objs[i].gameObject.transform.position.z - mainPos;

				if(objs[i].distances.Count > 0){
					for(int j = objs[i].distances.Count-1; j >=0; j--){
						// Example: thresholds {10, 50} and dist 30; scanning from the end, 50
						// matches, so its action runs and is removed, while 10 waits for a later
						// frame.
						if(dist <= objs[i].distances[j]){
							objs[i].actions[j]();
							objs[i].RemoveDaLista(j);
							break;
						}
					}
				}
				if(objs[i].distances.Count == 0){
					objs.RemoveAt(i);
				}
			}
		}
	}
}

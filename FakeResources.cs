/*
 * Keeps its child transforms as inactive templates and hands out active clones of them by name
 * through the static Instantiate; Awake must run before any Instantiate call, as it sets
 * _instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class FakeResources : MonoBehaviour {

	static FakeResources _instance = null;
	public static GameObject Instantiate(string name){
		// Only the text after the last "/" is matched, so "Particles/Attack" looks for a child
		// named "Attack"; with no match null is returned.
		string[] nameSplitted = name.Split(new string[]{"/"}, System.StringSplitOptions.None);
		name = nameSplitted[nameSplitted.Length-1];

		List<Object> objects = _instance.objects;
		GameObject retorno = null;
		for(int i = 0; i < objects.Count; i++){
			if(objects[i].name == name){
				retorno = ((Transform)objects[i]).gameObject;
				GameObject go = (GameObject)Object.Instantiate(retorno);
				// Templates are kept inactive, so each clone is switched on recursively.
				go.SetActiveRecursively(true);
				retorno = go;
				break;
			}
		}
		return retorno;	
	}

	List<Object> objects = null;
	void Awake(){
		_instance = this;
		Object[] array = transform.GetComponentsInChildren<Transform>();
		objects = new List<Object>();
		objects.AddRange(array);
		// GetComponentsInChildren includes the root's own Transform; it is removed here, and every
		// other entry is deactivated.
		for(int i = objects.Count-1; i >= 0; i--){
			GameObject obj = ((Transform)(objects[i])).gameObject;
			if(obj != gameObject){
				obj.gameObject.SetActive(false);
			}else{
				objects.RemoveAt(i);
			}
		}
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Added to the homework the character grabs: crumples it by shrinking it away, then removes it.
/// </summary>
public class AmassaPapel : MonoBehaviour {

	void Start () {
		Hashtable hash = new Hashtable();
		hash.Add("x", 0f);
		hash.Add("y", 0f);
		hash.Add("z", 0f);
		hash.Add("time", 0.5f);
		hash.Add("oncomplete", "Remove");
		hash.Add("oncompletetarget", gameObject);
		iTween.ScaleTo(gameObject, hash);
	}

	void Remove () {
		Destroy(gameObject);
	}
}

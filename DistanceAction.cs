/*
 * Holds paired lists of distance thresholds and callbacks for one object and registers itself with
 * the DistanceManager singleton, which runs and removes the pairs as the object comes within
 * range.
 */
using UnityEngine;
using System.Collections.Generic;

public class DistanceAction : MonoBehaviour {
	public delegate void ActionMethod();

	List<float> _distances = null;
	public List<float> distances{
		get{
			if(_distances == null)
				_distances = new List<float>();
			return _distances;
		}
	}
	List<ActionMethod> _actions = null;
	public List<ActionMethod> actions{
		get{
			if(_actions == null)
				_actions = new List<ActionMethod>();
			return _actions;
		}
	}

	/// <summary>
	/// Removing the same index from both lists keeps distances[j] and actions[j] paired.
	/// </summary>
	public void RemoveDaLista(int id){
		this.distances.RemoveAt(id);
		this.actions.RemoveAt(id);
	}

	/// <summary>
	/// Pairing relies on both arrays having equal length; each call also adds this object to objs
	/// again.
	/// </summary>
	public void InitDistanceActions(float[] distances, ActionMethod[] actions){
		this.distances.AddRange(distances);
		this.actions.AddRange(actions);
		DistanceManager.Instance().objs.Add(this);
	}
}

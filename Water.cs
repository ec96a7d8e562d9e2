/*
 * Lays water segments end to end along z from a shared static position; each one gets a distance
 * action at -300 that spawns one more segment and destroys the oldest, keeping the count steady.
 * ResetPosition restores the starting point for a new run.
 */
using UnityEngine;
using System.Collections.Generic;

public class Water : DistanceAction {
	static List<Water> _waterList = null;
	static Vector3 _position = new Vector3(23F,220F,-200f);

	static List<Water> waterList {
		get {
			if (_waterList == null) {
				_waterList = new List<Water> ();
			}
			// remove caso der erro de game object deletado.
			for (int i = _waterList.Count - 1; i >= 0; --i) {
				if ( _waterList[i] == null || _waterList[i].gameObject == null ) {
					_waterList.RemoveAt(i);
				}
			}
			return _waterList;
		}
	}

	static Vector3 position {
		get {
			return _position;
		}
	}

	static public void ResetPosition () {
		_position = new Vector3( 23F, 220F, -200 );
	}

	static public void AddNextWater () {
		AddWater ( 1 );

		// Index 0 is the oldest segment, since segments are appended in spawn order.
		Water water = _waterList[0];
		_waterList.RemoveAt( 0 );	//remove da waterList
		Destroy ( water.gameObject );

	}

	static public void AddWater ( int numWater ) {
		float scale = 1F;
		float tamWater = 70.3F;
		tamWater *= scale;

		for (int i = 0; i < numWater; ++i) {
			
			GameObject waterObj = (GameObject)Instantiate( Resources.Load ( "agua" ) );
			waterObj.transform.position = position;
			waterObj.transform.localScale = new Vector3( 21.82215F, 21.82215F, 21.82215F ) * scale;
			
			// Advances the shared spawn point by one segment length, e.g. -200 then -129.7 then
			// -59.4.
			_position.z += tamWater;

			Water water = waterObj.GetComponent<Water>();
			waterList.Add ( water );
			water.InitDistanceActions(
				new float[] {-300F}, new ActionMethod[] {AddNextWater}
			);
		}
	}
}

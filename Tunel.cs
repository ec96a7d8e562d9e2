///------------------------------------------------------------------------------
/// NOME        : Tunel.cs
/// DESCRIÇÃO   : Comportamento da fase 1, que é um longo tunel de pedras.
///		          Inicialmente é colocado apenas um tunel, e após o player entrar
///		          é colocado o segundo e após entrar no segundo o primeiro é removido.
///		          Um novo tunel é colocado para que o player possa percorrer o tunel
///		          indefinidamente até pegar a caverna. Tanto o tunels dentro e fora da
///		          configuração da câmera são posicionados estaticamente no editor. Essa
///			      classe fica responsável por gerenciar qual tunel tá dentro. Podendo
///			      ser dois a três tunels abaixo da configuração da câmera.
/// 
/// CRIAÇÃO     : 02/12/2013
///------------------------------------------------------------------------------
using UnityEngine;
using System.Collections.Generic;

public class Tunel : DistanceAction {
	static List<Tunel> _tunelList = null;
	static Vector3 _position = new Vector3(17f, 220F, 424.5F);

	/// <summary>
	/// Unity's overloaded null check also catches destroyed tunnels, so stale entries are pruned on
	/// every read.
	/// </summary>
	static List<Tunel> tunelList {
		get {
			if (_tunelList == null) {
				_tunelList = new List<Tunel> ();
			}
			// remove caso der erro de game object deletado.
			for (int i = _tunelList.Count - 1; i >= 0; --i) {
				if ( _tunelList[i] == null || _tunelList[i].gameObject == null ) {
					_tunelList.RemoveAt(i);
				}
			}
			return _tunelList;
		}
	}

	static Vector3 position {
		get {
			return _position;
		}
	}

	/// <summary>
	/// Must match the initial _position, or a restarted level places tunnels away from the start.
	/// </summary>
	static public void ResetPosition () {
		_position = new Vector3( 17f, 220F, 424.5F );
	}

	/// <summary>
	/// The new tunnel is added before the oldest is removed, so the list is already created and
	/// index 0 holds the oldest.
	/// </summary>
	static public void AddNextTunel () {
		AddTunel( 1 );

		Tunel tunel = _tunelList[0];
		_tunelList.RemoveAt( 0 );	//remove da tunelList
		Destroy ( tunel.gameObject );

	}

	static public void AddTunel ( int numTunel ) {
		// Each tunnel moves _position.z one length ahead: 424.5, then 1267.3, then 2110.1.
		float tamTunel = 842.8F;

		for (int i = 0; i < numTunel; ++i) {
			GameObject tunelObj = (GameObject)Instantiate( Resources.Load ( "LevelEditor/PreFabs/Tunel" ) );
			tunelObj.transform.position = position;
			_position.z += tamTunel;

			Tunel tunel = tunelObj.GetComponent<Tunel>();
			tunelList.Add ( tunel );
			// Every new tunnel schedules the next swap, which keeps the chain endless.
			tunel.InitDistanceActions( new float[] {-130F}, new ActionMethod[] {AddNextTunel} );
		}
	}
}

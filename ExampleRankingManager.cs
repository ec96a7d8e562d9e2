/*
 * Initializes the RankingManager singleton with an identifier at Start and defines handlers that
 * log ranking lists, table erasure and connection errors.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExampleRankingManager : MonoBehaviour {
	void Start () {
		RankingManager.Instance().Init("com.selridor.teste");
	}

	void OnEraseTable(List<RankingData> list){
		Debug.Log("Table erased");
	}

	/// <summary>
	/// Each entry is logged as position, nick, points and tag; OnGetRankingData below logs the same
	/// without tag.
	/// </summary>
	void OnGetMyRankingData(List<RankingData> list){
		for(int i =0 ; i < list.Count; i++){
			Debug.Log(list[i].position +" = " +list[i].nick + " : "+list[i].points + " : "+list[i].tag);
		}	
	}

	void OnGetRankingData(List<RankingData> list){
		for(int i =0 ; i < list.Count; i++){
			Debug.Log(list[i].position +" - " +list[i].nick + " : "+list[i].points);
		}
	}

	void OnError(){
		Debug.LogError("No connection found...");
	}
}

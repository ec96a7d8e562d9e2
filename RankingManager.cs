/*
 * Sends ranking requests to one server script as form posts and hands each parsed reply to the
 * caller's callbacks. Each request is wrapped in a RankingWWW and kept in processingData until its
 * coroutine ends, so the coroutine, which only holds the raw WWW, can find the callbacks again by
 * reference. The public calls differ mainly in the form fields they set; the game id comes from
 * Init, and the device id comes from the device unless one is passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RankingManager : MonoBehaviour
{
	string gameid = string.Empty;
	private static RankingManager _instance;
	/// <summary>
	/// Requests still waiting for a reply; the property below creates the list on first use.
	/// </summary>
	private List<RankingWWW> _processingData;

	private List<RankingWWW> processingData
	{
		get
		{
			if(_processingData == null)
			{
				_processingData = new List<RankingWWW>();
			}
			return _processingData;
		}
	}
	/// <summary>
	/// Creates the singleton on the first call, on a new GameObject that is kept across scene
	/// loads, so no scene has to contain it.
	/// </summary>
	public static RankingManager Instance()
	{
		if(_instance == null)
		{
			GameObject g = new GameObject("RANKING_MANAGER");
			DontDestroyOnLoad(g);
			_instance = g.AddComponent<RankingManager>();
		}
		return _instance;
	}

	public void Init(string gameid)
	{
		this.gameid = gameid;
	}

	public string deviceid { get { return SystemInfo.deviceUniqueIdentifier;} }

	void Request()
	{
		Request(null);
	}

	RankingWWW Request(WWWForm parameters)
	{
		string url = "http://www.ranking-service.example/php/ranking/ranking.php";
		
		RankingWWW data = new RankingWWW(url, parameters);
		processingData.Add(data);
		
		// StartCoroutine runs only up to the first yield, so callers can still assign onGetData
		// and onError on the returned object before the reply is handled.
		StartCoroutine(WaitForRequest(data.request));

		return data;
	}

	/// <summary>
	/// A reply without an error is parsed by RankingData.FromString and passed to onGetData; on an
	/// error, onError runs if it is set, and otherwise the error is logged.
	/// </summary>
	IEnumerator WaitForRequest(WWW wwwRequest)
	{
		yield return wwwRequest;
		// check for errors
		if (wwwRequest.error == null) 
		{
			RankingWWW www = GetRankingWWW(wwwRequest);
			if(www.onGetData != null)
			{
				www.onGetData(RankingData.FromString(wwwRequest.data));
			}
		} 
		else 
		{
			RankingWWW www = GetRankingWWW(wwwRequest);
			if(www.onError != null)
			{
				www.onError();
			}
			else
			{
				Debug.LogError("WWW Error: " + wwwRequest.error); 
			}
			
		}
		// The entry is removed in both cases, so the list holds only pending requests.
		processingData.Remove(GetRankingWWW(wwwRequest));
	}

	RankingWWW GetRankingWWW(WWW www)
	{
		for(int i = 0; i < processingData.Count; i++)
		{
			if(processingData[i].request == www)
			{
				return processingData[i];
			}
		}
		return null;
	}

	public void SendPoints(string nick, int points, string tag,
		RankingWWW.ReturnFunction onSucess, RankingWWW.ConnectFunction onError)
	{
		SendPoints(nick, points, tag, "null", onSucess, onError);
	}
	public void SendPoints(string nick, int points, string tag, string deviceid,
	                       RankingWWW.ReturnFunction onGetData, RankingWWW.ConnectFunction onError)
	{

		string id = deviceid;
		// The string "null", not a null reference, selects this device's own identifier; the same
		// rule holds in the other overloads.
		if(id == "null") id = this.deviceid;
		
		WWWForm parameters = new WWWForm();
		// send is 1 only for score submission and 0 for the read calls; limit is 0 here and in
		// GetMyRankingData, while GetGameRanking passes the row count.
		parameters.AddField("send", 1);
		parameters.AddField("limit", 0);

		parameters.AddField("tag", tag);
		parameters.AddField("nick", nick);
		parameters.AddField("points", points);
		parameters.AddField("gameid", gameid);
		parameters.AddField("deviceid", id);

		RankingWWW www = Request(parameters);
		www.onGetData = onGetData;
		www.onError = onError;
	}

	public void GetGameRanking(int resultados, RankingWWW.ReturnFunction onGetData, RankingWWW.ConnectFunction onError)
	{
		GetGameRanking(resultados, "null", onGetData, onError);
	}
	public void GetGameRanking(int resultados, string deviceid, RankingWWW.ReturnFunction onGetData, RankingWWW.ConnectFunction onError)
	{
		string id = deviceid;
		if(id == "null") id = this.deviceid;

		WWWForm parameters = new WWWForm();
		parameters.AddField("send", 0);
		parameters.AddField("limit", resultados);

		parameters.AddField("gameid", gameid);
		parameters.AddField("deviceid", id);

		RankingWWW www = Request(parameters);
		www.onGetData = onGetData;
		www.onError = onError;
	}


	public void EraseAllGameRanking(RankingWWW.ReturnFunction onGetData, RankingWWW.ConnectFunction onError)
	{
		WWWForm parameters = new WWWForm();
		// Deletion sends only delete and gameid, with no device id.
		parameters.AddField("delete", "1");
		parameters.AddField("gameid", gameid);

		RankingWWW www = Request(parameters);
		www.onGetData = onGetData;
		www.onError = onError;
	}

	public void CheckInternetConnection(RankingWWW.ConnectFunction onConnect, RankingWWW.ConnectFunction onError)
	{
		string url = "http://www.ranking-service.example/php/ranking/checkconnection.php";
		
		RankingWWW data = new RankingWWW(url);
		processingData.Add(data);
		data.onInternetConnection = onConnect;
		data.onError = onError;
		
		StartCoroutine(WaitInternetConnection(data.request));
	}
	IEnumerator WaitInternetConnection(WWW www)
	{
		
		yield return www;

		RankingWWW rankingWWW = GetRankingWWW(www);
		// check for errors
		if (www.error == null) {
			// The check script must answer exactly "1"; any other body, or a transport error,
			// calls onError instead.
			if(www.data == "1")
			{
				if(rankingWWW.onInternetConnection != null)
				{
					rankingWWW.onInternetConnection();
				}
			}
			else
			{
				if(rankingWWW.onError != null)
				{
					rankingWWW.onError();
				}
			}
			
		} else {
			if(rankingWWW.onError != null)
			{
				rankingWWW.onError();
			}
		}
		processingData.Remove(rankingWWW);
	}

	public void GetMyRankingData(RankingWWW.ReturnFunction onGetData, RankingWWW.ConnectFunction onError)
	{
		GetMyRankingData("null", onGetData, onError);
	}
	public void GetMyRankingData(string deviceid, RankingWWW.ReturnFunction onGetData, RankingWWW.ConnectFunction onError)
	{
		string id = deviceid;
		if(id == "null") id = this.deviceid;
		
		WWWForm parameters = new WWWForm();
		parameters.AddField("send", 0);
		parameters.AddField("limit", 0);
		
		parameters.AddField("gameid", gameid);
		parameters.AddField("deviceid", id);
		
		RankingWWW www = Request(parameters);
		www.onGetData = onGetData;
		www.onError = onError;
	}
}

/*
 * Pairs one in-flight WWW request with the callbacks that RankingManager invokes for it. The
 * request starts on construction, and the callbacks start null so the caller can assign them.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingWWW
{
	public delegate void ReturnFunction(List<RankingData> list);
	public delegate void ConnectFunction();

	private WWW _www;
	public WWW request { get { return _www; } }

	public ReturnFunction onGetData;
	public ConnectFunction onError;
	public ConnectFunction onInternetConnection;

	public RankingWWW(string url)
	{
		Constructor(url, null);
	}
	public RankingWWW(string url, WWWForm postParams)
	{
		Constructor(url, postParams);
	}

	/// <summary>
	/// With no form, the request is a GET; with a form, it is a POST carrying the form's fields.
	/// </summary>
	void Constructor(string url, WWWForm postParams)
	{
		if(postParams == null)
		{
			_www = new WWW(url);
		}
		else
		{
			_www = new WWW(url, postParams);
		}
		
		onGetData = null;
		onError = null;
		onInternetConnection = null;
	}
}

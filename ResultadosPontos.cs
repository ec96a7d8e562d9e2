/*
 * Runs the results screen. On start it checks the connection, then tweens the distance and paper
 * counters from zero to their saved values over five seconds, with each tween writing through the
 * counter component's update method. Both counters snap to their final values when the paper tween
 * completes, or after two taps.
 */
using UnityEngine;
using System.Collections;

public class ResultadosPontos : MonoBehaviour {
	
	public int finalPosition;
	public int finalPapel;
	public GameObject distancia;
	public GameObject papel;
	int dedoID = -666;
	int quantClick = 0;
	public GameObject submitScreen;
	bool connected;
	bool openPopUp;
	
	static ResultadosPontos instance = null;
	public static ResultadosPontos Instance()
	{
		return instance;
	}
	
	void Awake()
	{
		instance = this;
	}
	
	public void Start()
	{

		RankingManager.Instance().CheckInternetConnection(OnConnect, OnError);
		finalPapel = Save.Instance().LoadPontosPapelSavePopUp();

		TweenNumber();
	}

	public void TweenNumber()
	{
		
		FinalDistancia finalDistancia = distancia.GetComponent<FinalDistancia>();
		// The tick interval is five seconds divided by the distance, capped at 70 ticks; for
		// example, a distance of 35 gives a tick every 5/35, about 0.14 s.
		finalDistancia.TocaSom(Save.Instance().LoadDistanciaSavePopUp());
		
		Hashtable parametrosDistancia = new Hashtable();
		parametrosDistancia["from"] = 0;
		parametrosDistancia["to"] = (float)Save.Instance().LoadDistanciaSavePopUp();
		parametrosDistancia["onupdate"] = "UpdateFromDistance";
		parametrosDistancia["onupdatetarget"] = distancia;
		parametrosDistancia["time"] = 5f;
		iTween.ValueTo(distancia, parametrosDistancia);
		
		
		//-------PAPEL--------
		Hashtable parametrosPapel = new Hashtable();
		parametrosPapel["from"] = 0;
		parametrosPapel["to"] = (float)Save.Instance().LoadPontosPapelSavePopUp();
		parametrosPapel["onupdate"] = "UpdateFromPapel";
		parametrosPapel["onupdatetarget"] = papel;
		parametrosPapel["time"] = 5f;
		// Only the paper tween has an oncomplete; both tweens share the five-second time, so its
		// SkipAll also fixes the distance text.
		parametrosPapel["oncomplete"] = "SkipAll";
		parametrosPapel["oncompletetarget"] = this.gameObject;
		iTween.ValueTo(papel, parametrosPapel);

		
	}
	
	void SkipAll()
	{
		this.papel.GetComponent<FinalPapel>().SkipAll(Save.Instance().LoadPontosPapelSavePopUp());
		this.distancia.GetComponent<FinalDistancia>().SkipAll(Save.Instance().LoadDistanciaSavePopUp());
	}
	
	void OnError()
	{
		Debug.LogError("No connection found...");
		connected = false;
	}
	
	void OnConnect()
	{
		connected = true;
		Debug.Log("Conectou");
	}
	
	public void ActivateSubmit()
	{
	}
	
	// Update is called once per frame
	void Update () {
		
		// A tracked finger that SimpleTouchManager no longer reports counts as one tap; from the
		// second tap on, each release stops both tweens and skips.
		if(dedoID != -666)
		{
			Dedo dedo = SimpleTouchManager.GetDedoByID(dedoID);
			if(dedo == null)
			{
				dedoID = -666;
				quantClick ++;
				if(quantClick >= 2)
				{
					iTween.Stop(papel);
					iTween.Stop(distancia);
					SkipAll();
					Debug.LogWarning("Clicou");
				}//fim if
			}

		}
		else if(SimpleTouchManager.touching)
		{
			// Tracks the first finger found, wherever on the screen it touches.
			for(int i = 0;i < SimpleTouchManager.dedos.Count;i++)
			{
				dedoID = SimpleTouchManager.dedos[i].id;
				break;

			}
		}

	}
}

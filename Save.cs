/*
 * Keeps player progress and settings in PlayerPrefs behind a singleton that persists across scene
 * loads and loads the saved material id when it is created. Each Add or Save method writes a key
 * and copies the value into a public field. Each Load method reads the key back into that field
 * and falls back to 0 or an empty string when the key is missing. The running totals add to the
 * stored value, the volumes are cached after their first read, and both reset methods refresh
 * every Marcadores in the scene after changing the prefs.
 */
using UnityEngine;


//Metodos que chamam eventos (Save)
public class Save : EventListener
{    
	public const string ON_RESET = "ON_RESET";
	
	public int ponto; 
	public int dist;
	public int pontoPopUp;
	public int pontoPapelPopUp; //Pontos de Giro
	public int distPopUp;
	public int distSoma;
	public int papelSoma;
	public int idMaterial;
	public string nameRancking;

    //valores temporarios
    private float bgmVolume = -666;
    /// <summary>
    /// -666 marks a volume not read yet; the first Get call replaces it with the stored value, or 1
    /// if none is stored.
    /// </summary>
    private float sfxVolume = -666;

	#region SINGLETON 

	private static Save instance = null;

	public static Save Instance(){
		if (instance == null){
			GameObject saveInstance = new GameObject("SAVE_INSTANCE");
			DontDestroyOnLoad(saveInstance);
			instance = saveInstance.AddComponent<Save>();
		    instance.LoadIdMaterial();
        }
		return instance;
	}		
	#endregion
	
	/// <summary>
	/// Deletes every PlayerPrefs key, not only those this class uses, then refreshes the markers
	/// and dispatches ON_RESET. Fields already loaded here keep their old values until the next
	/// Load call.
	/// </summary>
	public void Reset(){
		PlayerPrefs.DeleteAll();
		
		Object[] objetosDaCena = FindObjectsOfType(typeof(Marcadores));
		for(int i=0;i< objetosDaCena.Length;i++){
			MonoBehaviour temp = (MonoBehaviour) objetosDaCena[i];
			temp.GetComponent<Marcadores>().Atualiza();
		}
		
		DispatchEvent(new ReloadEvent(ON_RESET));		
	}
	
	/// <summary>
	/// Zeroes only these three keys and refreshes the markers without dispatching ON_RESET, so
	/// papelSoma2_ and all other keys keep their values.
	/// </summary>
	public void ResetDefined(){
		PlayerPrefs.SetInt("dist_",0);
			PlayerPrefs.SetInt("papelSoma_",0);
			PlayerPrefs.SetInt("idMaterial_",0);
			
			Object[] objetosDaCena = FindObjectsOfType(typeof(Marcadores));
			for(int i=0;i< objetosDaCena.Length;i++){
				MonoBehaviour temp = (MonoBehaviour) objetosDaCena[i];
				temp.GetComponent<Marcadores>().Atualiza();
			}
	}
	
	//Save\\
	

	public int LoadSave(){
		dist = PlayerPrefs.GetInt("dist_",0);
		return dist;
	}
	
	public void AddToSave(int distancia){
		PlayerPrefs.SetInt("dist_",distancia);
		dist = distancia;
	}
		
	public void AddPontosPapelSavePopUp(int quant){
		PlayerPrefs.DeleteKey("pontoPapelPopUp_");
		PlayerPrefs.SetInt("pontoPapelPopUp_",quant);
		pontoPapelPopUp = quant;
	}

	public int LoadPontosPapelSavePopUp(){
		pontoPapelPopUp = PlayerPrefs.GetInt("pontoPapelPopUp_",0);
		return pontoPapelPopUp;
	}
	
	public void AddDistanciaSavePopUp(int quant){
		PlayerPrefs.DeleteKey("distPopUp_");
		PlayerPrefs.SetInt("distPopUp_",quant);
		distPopUp = quant;
	}
	
	public int LoadDistanciaSavePopUp(){
		distPopUp = PlayerPrefs.GetInt("distPopUp_",0);
		return distPopUp;
	}

	//Load/Save NameRanking

	public void SaveNameRancking(string playerName){
		PlayerPrefs.SetString("nameRanking",playerName);
		nameRancking = playerName;
	}

	public string LoadNameRancking(){
		nameRancking = PlayerPrefs.GetString("nameRanking",string.Empty);
		return nameRancking;
	}
	
	/// <summary>
	/// Adds to the stored total instead of replacing it: with 120 stored and quant 30, it stores
	/// 150 and sets distSoma to 150.
	/// </summary>
	public void AddDistanciaSomaSave(int quant){
		quant += PlayerPrefs.GetInt("distSoma_",0);
		PlayerPrefs.DeleteKey("distSoma_");
		PlayerPrefs.SetInt("distSoma_",quant);
		distSoma = quant;
		Debug.LogWarning("Você tem "+distSoma+" acumulados");
	}

	public void AddPapelSomaSave(int quant){
		// Both totals grow by the same amount, but ResetDefined clears only papelSoma_, so
		// papelSoma2_ (read by LoadPapelSomaSave2) keeps counting across that reset.
		PlayerPrefs.SetInt("papelSoma_",quant +PlayerPrefs.GetInt("papelSoma_",0));
		PlayerPrefs.SetInt("papelSoma2_",quant +PlayerPrefs.GetInt("papelSoma2_",0));
		papelSoma = PlayerPrefs.GetInt("papelSoma_",0);
		Debug.LogWarning("Você tem "+papelSoma+" acumulados");
	}
	
	public int LoadDistanciaSomaSave(){
		// While the cheat is on, returns 1000000 and leaves the stored key untouched, so the saved
		// total comes back once the cheat is off.
		if(Cheat.Instance().usingCheat == true){
			distSoma = 1000000;
		}else{
			distSoma = PlayerPrefs.GetInt("distSoma_",0);
		}
		return distSoma;
	}

	public int LoadPapelSomaSave(){
		if(Cheat.Instance().usingCheat == true){
			papelSoma = 1000000;
		}else{
			papelSoma = PlayerPrefs.GetInt("papelSoma_",0);
		}
		return papelSoma;
	}
	
	public int LoadPapelSomaSave2(){
		if(Cheat.Instance().usingCheat == true){
			papelSoma = 1000000;
		}else{
			papelSoma = PlayerPrefs.GetInt("papelSoma2_",0);
		}
		return papelSoma;
	}
	
	public void SaveIDMaterial(int id){
		PlayerPrefs.SetInt("idMaterial_",id);		
		idMaterial = id;
	}
    /// <summary>
    /// Changes the id only in memory; LoadIdMaterial, or a new singleton, reads the saved value
    /// back and discards this one.
    /// </summary>
    public void SetTempIdMaterial(int id)
    {
        idMaterial = id;
    }
	
	public int LoadIdMaterial(){
		idMaterial = PlayerPrefs.GetInt("idMaterial_",0);
		return idMaterial;
	}

    public int GetIDMaterial(){
        return idMaterial;
    }

    #region SOUND VALUE
    /// <summary>
    /// With save false the volume changes only in memory, so the next run starts from the last
    /// saved value.
    /// </summary>
    public void SetBGMValue(float quant, bool save)
    {
        if (save)
        {
            PlayerPrefs.SetFloat("bgmValue_", quant);
        }
        bgmVolume = quant;
    }
    public float GetBGMValue()
    {
        if (bgmVolume == -666f)
        {
            bgmVolume = PlayerPrefs.GetFloat("bgmValue_", 1f);
        }
        return bgmVolume;
    }
    public void SetSFXValue(float quant, bool save)
    {
        if (save) {
            PlayerPrefs.SetFloat("sfxValue_", quant);
        }
        sfxVolume = quant;
    }
    public float GetSFXValue()
    {
        if (sfxVolume == -666f)
        {
            sfxVolume = PlayerPrefs.GetFloat("sfxValue_", 1f);
        }
        return sfxVolume;
    }
    #endregion
	
	
	#region EVENT   
    /// <summary>
    /// Wraps id in an AddItemToSaveEvent and dispatches it to this object's listeners.
    /// </summary>
    private void LancaEvento( int id)
	{		
        AddItemToSaveEvent evt = new AddItemToSaveEvent(id);
		DispatchEvent(evt);	
	}
    #endregion
}

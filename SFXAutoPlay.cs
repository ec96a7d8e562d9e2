/*
 * Plays one sound from the SoundList.SFX constants when the object starts. The sound is chosen by
 * its index in a list of those constants, read once through GameUtils.GetAllVars and shared by all
 * instances. The static helpers let an inspector read and set that index and list every sound name
 * and index.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SFXAutoPlay : MonoBehaviour {

    //int do som usado pelo SFXAutoPlay
    [SerializeField]
    private int soundID;
    [SerializeField]
    private string[] soundToPlay = SFXAutoPlay.varData[0].varValue as string[] ?? new string[] { SFXAutoPlay.varData[0].varValue.ToString() };


    [SerializeField]
    public float volume = 1;

    //Carrega as variaveis
    private static List<GameUtils.VariableData> _varData = null;
    /// <summary>
    /// Built on first access and then reused for the rest of the run.
    /// </summary>
    private static List<GameUtils.VariableData> varData
    {
        get
        {
            if (_varData == null)
            {
                _varData = GameUtils.GetAllVars(typeof(SoundList.SFX));
            }
            return _varData;
        }
    }

    //UNITY
    void Start()
    {
        // Objects that start within the first second after a level load stay silent, so only
        // objects created later play their sound.
        if (Time.timeSinceLevelLoad > 1f)
        {
            SoundManager.Instance().PlaySFX(this.soundToPlay, this.volume);
        }
    }

    #region static
    //Pega o id do som tocado pelo Auto Play
    //Util para o inspector
    public static int GetSoundID(SFXAutoPlay autoPlay)
    {
        return autoPlay.soundID;
    }

    //Define um som novo de acordo com o id
    //Util para o inspector
    public static void SetSoundByID(SFXAutoPlay autoPlay, int id)
    {
        // Ids at or beyond the list length are ignored, and both soundToPlay and soundID stay
        // unchanged.
        if (SFXAutoPlay.varData.Count > id)
        {
            bool isArrayOfString = (SFXAutoPlay.varData[id].varValue.GetType() == typeof(string[]));
            if (isArrayOfString)
            {
                autoPlay.soundToPlay = (string[])SFXAutoPlay.varData[id].varValue;
            }
            else
            {
                autoPlay.soundToPlay = new string[] { SFXAutoPlay.varData[id].varValue.ToString() };
            }
            autoPlay.soundID = id;
        }
    }
    #endregion

    #region Auto Genereted Data
    /// <summary>
    /// Names are in list order, so name i here matches id i in allSoundsID and in SetSoundByID.
    /// </summary>
    public static string[] allSounds { get {

        string[] tempList = new string[varData.Count];
        for (int i = 0; i < varData.Count; i++)
        {
             tempList[i] = varData[i].varName ;
        }
        return tempList;
    } }

     public static int[] allSoundsID { get {

        int[] tempList = new int[varData.Count];
        for (int i = 0; i < varData.Count; i++)
        {
            tempList[i] = i;
        }
        return tempList;
    } }
    #endregion
}

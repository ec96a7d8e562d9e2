/*
 * Shows a debug panel that plays every music and effect entry that GameUtils.GetAllVars returns
 * for the two sound list types, all through the shared SoundManager. Start fills both lists and
 * the scroll offsets that OnGUI reads for its two button columns, while Update watches two test
 * keys.
 */
using UnityEngine;
using System.Collections.Generic;
using static GameUtils;

/// <summary>
/// Test panel: A stops everything, S plays one effect, and two scrolling button lists play each
/// listed music or effect by its value.
/// </summary>
public class TesteSoundManager : MonoBehaviour
{
	List<VariableData> sfx;
	List<VariableData> music;
	Vector2 musicPosition;
	Vector2 sfxPosition;
	
	void Start ()
	{
		sfx = GameUtils.GetAllVars(typeof(SoundList.SFX));
		music = GameUtils.GetAllVars(typeof(SoundList.MUSIC));
		musicPosition = Vector2.zero;
		sfxPosition = Vector2.zero;
	}
	
	void Update ()
	{
		
		// When A and S are both pressed in the same frame, only the stop runs.
		if(Input.GetKeyDown(KeyCode.A))
			SoundManager.Instance().StopAllSounds();
		else if(Input.GetKeyDown(KeyCode.S))
			SoundManager.Instance().PlaySFX(SoundList.SFX.ATAQUE_SUCESSO);
	
	}
	
	void OnGUI()
	{
		//MUSIC
		musicPosition = GUI.BeginScrollView(new Rect(0, 0, 220, Screen.height), musicPosition, new Rect(0, 0, 200, music.Count * 55 + 10));
		// Each button is 50 pixels tall with a 5 pixel gap, so the content height is Count*55+10;
		// for 4 entries that is 230.
		for(int i = 0; i < music.Count; i++)
		{
			if(GUI.Button(new Rect(0, i * 55, 200, 50), music[i].varName))
			{
				SoundManager.Instance().PlayBGM(music[i].varValue.ToString());
			}
		}
		GUI.EndScrollView();
		
		//SFX
		sfxPosition = GUI.BeginScrollView(new Rect(250, 0, 220, Screen.height), sfxPosition, new Rect(0, 0, 200, sfx.Count * 55 + 10));
		for(int i = 0; i < sfx.Count; i++)
		{
			if(GUI.Button(new Rect(0, i * 55, 200, 50), sfx[i].varName))
			{
				// An array value plays one randomly chosen effect from it; any other value is
				// passed as a single name through ToString.
				if(sfx[i].varValue is string[])
					SoundManager.Instance().PlaySFX((string[])sfx[i].varValue);
				else
					SoundManager.Instance().PlaySFX(sfx[i].varValue.ToString());
			}
		}
		GUI.EndScrollView();
	}
}

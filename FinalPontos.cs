/*
 * Only SkipAll has any effect: it sets the stop flag and writes the final value into the
 * SpriteText.
 */
using UnityEngine;

public class FinalPontos : MonoBehaviour {

	bool stop = false;
	
	void Start()
	{
	}

	void Update () {
		
		if(!stop)
		{
		}
	}
	
	public void UpdateFromValue(float newValue)
	{
	}
	
	public void SkipAll(int resultadoFinal)
	{
		this.stop = true;
		this.gameObject.GetComponent<SpriteText>().Text = resultadoFinal.ToString();
	}	
}

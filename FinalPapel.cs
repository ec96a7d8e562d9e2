/*
 * Shows ResultadosPontos.finalPapel each frame while a tween writes into it through
 * UpdateFromPapel, until SkipAll freezes the text at the final value.
 */
using UnityEngine;

public class FinalPapel : MonoBehaviour {
	
	bool stop = false;

	void Update()
	{
		
		if(!stop)
		{
			this.gameObject.GetComponent<SpriteText>().Text 
				= ResultadosPontos.Instance().finalPapel.ToString();
		}
	}


	public void UpdateFromPapel(float newValue)
	{
		ResultadosPontos.Instance().finalPapel = (int)newValue;
	}
	
	public void SkipAll(int resultadoFinal)
	{
		this.stop = true;
		this.gameObject.GetComponent<SpriteText>().Text = resultadoFinal.ToString();
	}
}

using UnityEngine;

public class FinalDistancia : MonoBehaviour {

	bool stop = false;
	public AudioClip somNumero;
	
	int count; // quantas vezes a rotina vai tocar o som
	bool tocandoSom = false;
	
	float elapsedTime; // tempo calculado no tween
	float countTime; // tempo baseado nas escalas de quantidade de numero que o usuario fez

	void Update () {

		if(!stop)
		{
			this.gameObject.GetComponent<SpriteText>().Text 
				= ResultadosPontos.Instance().finalPosition.ToString() + "m";
		}
		
		if(this.tocandoSom)
		{
			elapsedTime += Time.deltaTime;
			
			if(elapsedTime >= countTime)
			{
				elapsedTime = 0;
				PlaySound();
			}
		}
		
	}

	public void TocaSom(int total)
	{
		if(total > 70)
		{
			total = 70;
		}
		countTime = 5f / ((total) * 1f); // 5f e o tempo total estipulado para as contagens ("time")
		this.tocandoSom = true;
	}
	
	public void ParaTocarSom()
	{
		this.tocandoSom = false;
	}
	
	public void UpdateFromDistance(float newValue)
	{
		ResultadosPontos.Instance().finalPosition = (int)newValue;
	}

	public void SkipAll(int resultadoFinal)
	{
		this.stop = true;
		this.ParaTocarSom();
		this.gameObject.GetComponent<SpriteText>().Text = resultadoFinal.ToString() + "m";
	}	
	
	void PlaySound()
	{
		SoundManager.Instance().PlaySFX("Contagem de Pontos Single 02", 0.2f);
	}
}

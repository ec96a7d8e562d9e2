/*
 * Keeps a score that grows with the distance run by the linked Personagem. Awake stores the
 * instance for Instance(), which returns null before any Awake.
 */
using UnityEngine;

public class Pontos : MonoBehaviour
{
	public GameObject personagem;
	
	private static Pontos instance = null;
	
	public int pontos;
	private int ultimaMarcacao;
	
	public static Pontos Instance()
	{
		return instance;
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		
	}
	
	void FixedUpdate()
	{
		// Adds 2 points every 12 distance units, once per mark.
		if ( personagem.GetComponent<Personagem>().totalPercorrido != ultimaMarcacao  && personagem.GetComponent<Personagem>().totalPercorrido % 12 == 0 )
		{
			pontos += 2;
			ultimaMarcacao = personagem.GetComponent<Personagem>().totalPercorrido;
		}
	}
}

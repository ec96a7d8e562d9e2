using UnityEngine;

public class Pontos : MonoBehaviour
{
	public GameObject personagem;
	
	private static Pontos instance = null;
	
	public int pontos;
	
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
		// Adds 2 points every 12 distance units. This shares ultimaMarcacao with the speed-up in
		// Personagem, so one of them can take a mark before the other sees it.
		if ( personagem.GetComponent<Personagem>().totalPercorrido != personagem.GetComponent<Personagem>().ultimaMarcacao  && personagem.GetComponent<Personagem>().totalPercorrido % 12 == 0 )
		{
			pontos += 2;
			personagem.GetComponent<Personagem>().ultimaMarcacao = personagem.GetComponent<Personagem>().totalPercorrido;
		}
	}
}

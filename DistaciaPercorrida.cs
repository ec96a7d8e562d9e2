/*
 * Shows the character's total distance in two child labels found by name and refreshes them on
 * every other physics step. The shadow label is zero-padded to nine digits, so 42 shows as
 * 000000042 m.
 */
using UnityEngine;

public class DistaciaPercorrida : MonoBehaviour
{
	private SpriteText texto;
	private SpriteText textoSombra;
	
	private int count;
	
	void Start()
	{
		SpriteText[] texts = GetComponentsInChildren<SpriteText>();
		
		for ( int i = 0, max = texts.Length; i < max; i ++ )
		{
			if ( texts[i].gameObject.name.ToUpper() == "TEXTO" )
				texto = texts[i];
			else if ( texts[i].gameObject.name.ToUpper() == "SOMBRA" )
				textoSombra = texts[i];
		}
		
		count = 0;
		
		// Fills the labels before the first physics step; count then becomes 1, so the next step
		// skips.
		FixedUpdate();
				
		GUICamera.Show(gameObject, new Vector2(0.25f, 0.93f));
	}
	
	void FixedUpdate()
	{
		if ( count ++ % 2 == 0 )
		{
			int tmp = InGameScene.Instance().personagem.totalPercorrido;
			texto.Text = tmp.ToString() + " m";
			textoSombra.Text = SetCasasDecimais(tmp, 9) + " m";
		}
	}
	
	private string SetCasasDecimais(int valor, int casas)
	{
		string v = valor.ToString();
		for(; v.Length < casas; v = "0" + v){};
		return v;
	}
}

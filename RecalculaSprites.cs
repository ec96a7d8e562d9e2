using UnityEngine;

public class RecalculaSprites : MonoBehaviour {

	public bool tamanhoTeste;
	public bool tamanhoReal;
	float xScale;
	float yScale;
	float zScale;
	
	// Use this for initialization
	void Start () {
		
		//Salva escalas antigas
		this.xScale = this.transform.localScale.x;
		this.yScale = this.transform.localScale.y;
		this.zScale = this.transform.localScale.z;
		
		// Both branches scale from the saved original, so with both flags set tamanhoReal wins.
		if(tamanhoTeste) //caso menor, apenas para testes no iPhone 3
		{
			this.transform.localScale = new Vector3(this.xScale * 0.75f, this.yScale * 0.75f, this.zScale * 0.75f);
		}
		
		if(tamanhoReal) //conserta escala
		{
			// A scale of 1 becomes about 1.333 here.
			this.transform.localScale = new Vector3(this.xScale / 0.75f, this.yScale / 0.75f, this.zScale / 0.75f);
		}
	}
}

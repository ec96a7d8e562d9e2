/*
 * Shows one randomly chosen rabbit from coelhos and spins it about the Y axis at velocidadeRotacao
 * degrees per second, starting from startRotation.
 */
using UnityEngine;

public class GeradorCoelhoMenu : MonoBehaviour {
    private int randomCoelho;
    public GameObject[] coelhos;
    private GameObject coelhoCelecionado;
    public float velocidadeRotacao;
    public float startRotation = 180;
    private float rotacao;

    void Start(){
        rotacao = startRotation;

        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length - 1.
        randomCoelho = Random.Range(0, coelhos.Length);
        for(int i = 0; i < coelhos.Length; i++){
            if(randomCoelho == i){
                coelhos[i].SetActive(true);
                coelhoCelecionado = coelhos[i];
            }
        }
    }

    void FixedUpdate(){
        rotacao += velocidadeRotacao * Time.fixedDeltaTime;
        coelhoCelecionado.transform.eulerAngles = new Vector3(0,rotacao,0);
    }
}

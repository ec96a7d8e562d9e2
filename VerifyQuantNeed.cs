/*
 * Scene singleton that shows progress counters toward a locked outfit's requirements.
 * ChamaContadores asks Valoresoutfit whether the ID is unlocked, which also fills its requirement
 * fields. It then shows the distance counter, the paper counter or both, each as current total
 * over required, and hides both when the outfit is unlocked.
 */
using UnityEngine;

public class VerifyQuantNeed : MonoBehaviour {

	public GameObject distCount;
	public GameObject homeWorkCount;
	public SpriteText dist;
	public SpriteText homeWork;
	
	private Vector3 initPositionDist;
	private Vector3 initPositionHomeWork;
	
	static VerifyQuantNeed instance = null;
	public static VerifyQuantNeed Instance(){
		return instance;
	}
	
	void Awake(){
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		// Start positions are kept so the two-counter layout offsets from them each time instead
		// of drifting.
		initPositionDist = distCount.transform.position;
		initPositionHomeWork = homeWorkCount.transform.position;
	}
	
	public void ChamaContadores(int idMaterial){
		if(Valoresoutfit.Instance().VerificaAbilitado(idMaterial) == false){
			// Only distance is required: shows, for example, 5000/12000m alone at its original
			// spot.
			if(Valoresoutfit.Instance().materialAtualBloqueado > 0 && Valoresoutfit.Instance().papelAtualBloqueado <= 0){
				homeWorkCount.SetActive(false);
				distCount.SetActive(true);
				dist.Text = Save.Instance().LoadDistanciaSomaSave()+"/"+Valoresoutfit.Instance().materialAtualBloqueado +"m";
				distCount.transform.position = initPositionDist;
			}else if(Valoresoutfit.Instance().papelAtualBloqueado > 0 && Valoresoutfit.Instance().materialAtualBloqueado <= 0){
				distCount.SetActive(false);
				homeWorkCount.SetActive(true);
				homeWork.Text = Save.Instance().LoadPapelSomaSave2()+"/"+Valoresoutfit.Instance().papelAtualBloqueado;
				homeWorkCount.transform.position = initPositionHomeWork;
			}else if(Valoresoutfit.Instance().materialAtualBloqueado > 0 && Valoresoutfit.Instance().papelAtualBloqueado > 0){
				distCount.transform.position = initPositionDist;
				distCount.transform.Translate(new Vector3(0,1,0));
				homeWorkCount.transform.position = initPositionHomeWork;
				homeWorkCount.transform.Translate(new Vector3(0,-1,0));
				
				distCount.SetActive(true);
				homeWorkCount.SetActive(true);
				dist.Text = Save.Instance().LoadDistanciaSomaSave()+"/"+Valoresoutfit.Instance().materialAtualBloqueado +"m";
				homeWork.Text = Save.Instance().LoadPapelSomaSave2()+"/"+Valoresoutfit.Instance().papelAtualBloqueado;
			}
		}else{
			if(distCount != null){
				distCount.SetActive(false);
			}
			if(homeWorkCount != null){
			homeWorkCount.SetActive(false);
			}
		}
	}
}

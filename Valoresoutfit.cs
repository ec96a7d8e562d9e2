/*
 * Holds display names and unlock requirements per outfit ID, and decides whether an ID is unlocked
 * from the distance and paper totals in Save. Each m_ field is a distance requirement and each p_
 * field a paper requirement; a zero disables that requirement. VerificaAbilitado also records the
 * ID and its requirements in materialAtual, materialAtualBloqueado and papelAtualBloqueado, which
 * VerifyQuantNeed reads right after calling it. Instance returns the object set in Awake.
 */
using UnityEngine;

public class Valoresoutfit : MonoBehaviour {
	private static Valoresoutfit instance;
	 
	public int m_limiteDesbloqueioOutfitInit = 2000;
	
	public string nomeFirst = "BullyBunny";
	
	public string nomeBully = "College Bully";
	public int m_bully		= 1;
	public int p_bully;
	
	public string nomeRobo = "Techno Bully";
	public int m_robo		= 12000;
	public int p_robo		= 0;
	
	public string nomePunk = "BullyWise";
	public int m_punk		= 25000;
	public int p_punk		= 0;
	
	public string nomeCartola = "Bully Like a Sir";
	public int p_cartola	= 350;
	public int m_cartola	= 0;
	
	public string nomePurpleRazor = "PurpleRazor";
	public int p_purpleRazor		= 1000;
	public int m_purpleRazor		= 50000;
	
	public string nomePixelBully = "Pixel Bully";
	
	/// <summary>
	/// Set only for IDs 2 to 5; other IDs leave the previous values in place.
	/// </summary>
	public int materialAtualBloqueado;
	public int papelAtualBloqueado;
	
	public int materialAtual;
	
	public string nomeAtual;
	
	public static Valoresoutfit Instance() {
		return instance;
	}
	
	void Awake(){
		instance = this;
	}
	
	/// <summary>
	/// IDs 0 to 5 pick a name and any ID above 100 gives the secret name. Other IDs leave nomeAtual
	/// as the previous result.
	/// </summary>
	public string GetAtualName(int idMaterial){
		if(idMaterial == 0){nomeAtual = nomeFirst;}
		if(idMaterial == 1){nomeAtual = nomeBully;}
		if(idMaterial == 2){nomeAtual = nomeRobo;}
		if(idMaterial == 3){nomeAtual = nomePunk;}
		if(idMaterial == 4){nomeAtual = nomeCartola;}
		if(idMaterial == 5){nomeAtual = nomePurpleRazor;}
		
		if(idMaterial > 100){nomeAtual = nomePixelBully;}
		return nomeAtual;

	}
	
	/// <summary>
	/// Same mapping, applied to the ID last passed to VerificaAbilitado.
	/// </summary>
	public string GetAtualName(){
		if(materialAtual == 0){nomeAtual = nomeFirst;}
		if(materialAtual == 1){nomeAtual = nomeBully;}
		if(materialAtual == 2){nomeAtual = nomeRobo;}
		if(materialAtual == 3){nomeAtual = nomePunk;}
		if(materialAtual == 4){nomeAtual = nomeCartola;}
		if(materialAtual == 5){nomeAtual = nomePurpleRazor;}
		if(materialAtual > 100){nomeAtual = nomePixelBully;}
		return nomeAtual;

	}
	
	public bool VerificaAbilitado(int idMaterial) {
		
		
		// IDs other than 2 to 5 fall through and count as unlocked.
		bool devoRetornar = true;
		materialAtual = idMaterial;
		
		if(idMaterial == 2){
			materialAtualBloqueado = m_robo;
			papelAtualBloqueado = p_robo;
			// For IDs 2 to 4, meeting either requirement is enough: a player short on distance
			// still unlocks when paper is strictly above its requirement, and the other way round.
			// With m_robo 12000 and p_robo 0, a distance of 5000 stays locked because the paper
			// requirement is off.
			if(Save.Instance().LoadDistanciaSomaSave() < instance.m_robo && instance.m_robo != 0){
				devoRetornar = false;	
				if(Save.Instance().LoadPapelSomaSave2() > instance.p_robo && instance.p_robo != 0){
					devoRetornar = true;	
				}
				return devoRetornar;
			}else if(Save.Instance().LoadPapelSomaSave2() < instance.p_robo && instance.p_robo != 0){
				devoRetornar = false;	
				if(Save.Instance().LoadDistanciaSomaSave() > instance.m_robo && instance.m_robo != 0){
					devoRetornar = true;	
				}
				return devoRetornar;
			}else{
				devoRetornar = true;	
				return devoRetornar;
			}
			
		}else if(idMaterial == 3){
			materialAtualBloqueado = m_punk;
			papelAtualBloqueado = p_punk;
			if(Save.Instance().LoadDistanciaSomaSave() < instance.m_punk && instance.m_punk != 0){
				devoRetornar = false;	
				if(Save.Instance().LoadPapelSomaSave2() > instance.p_punk && instance.p_punk != 0){
					devoRetornar = true;	
				}
				return devoRetornar;
			}else if(Save.Instance().LoadPapelSomaSave2() < instance.p_punk && instance.p_punk != 0){
				devoRetornar = false;	
				if(Save.Instance().LoadDistanciaSomaSave() > instance.m_punk && instance.m_punk != 0){
					devoRetornar = true;	
				}
				return devoRetornar;
			}else{
				devoRetornar = true;	
				return devoRetornar;
			}
		}else if(idMaterial == 4){
			materialAtualBloqueado = m_cartola;
			papelAtualBloqueado = p_cartola;
			if(Save.Instance().LoadDistanciaSomaSave() < instance.m_cartola && instance.m_cartola != 0){
				devoRetornar = false;	
				if(Save.Instance().LoadPapelSomaSave2() > instance.p_cartola && instance.p_cartola != 0){
					devoRetornar = true;	
				}
				return devoRetornar;
			}else if(Save.Instance().LoadPapelSomaSave2() < instance.p_cartola && instance.p_cartola != 0){
				devoRetornar = false;	
				if(Save.Instance().LoadDistanciaSomaSave() > instance.m_cartola && instance.m_cartola != 0){
					devoRetornar = true;	
				}
				return devoRetornar;
			}else{
				devoRetornar = true;	
				return devoRetornar;
			}
		}else if(idMaterial == 5){
			materialAtualBloqueado = m_purpleRazor;
			papelAtualBloqueado = p_purpleRazor;
			
			// ID 5 needs both requirements. For example, 60000 m with 900 papers stays locked
			// because paper is below 1000.
			if(Save.Instance().LoadDistanciaSomaSave() < instance.m_purpleRazor && instance.m_purpleRazor != 0){
				devoRetornar = false;	
	
				return devoRetornar;
			}else if(Save.Instance().LoadPapelSomaSave2() < instance.p_purpleRazor && instance.p_purpleRazor != 0){
				devoRetornar = false;

				return devoRetornar;
			}else{
				devoRetornar = true;		
				return devoRetornar;
			}
		}
		return devoRetornar;
	}
}

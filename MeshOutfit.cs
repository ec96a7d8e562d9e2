/*
 * Extra outfit mesh that registers with MeshOutfitChoose and stays active only while the material
 * ID matches the ID its type maps to in Start (ROCKET 2, MOICANO 3, CARTOLA 4, GUERREIRO 5).
 * VerificaAbilitado tints it black when that ID is locked and white otherwise.
 */
using UnityEngine;

public class MeshOutfit : MonoBehaviour {
	
	public enum MESH_TYPE {
		GUERREIRO, CARTOLA, MOICANO, ROCKET	
	}
	public MESH_TYPE type;
	
	private int idMeshs;
	
	public void Start() {
		if(type == MESH_TYPE.ROCKET){idMeshs = 2;}
		if(type == MESH_TYPE.MOICANO){idMeshs = 3;}
		if(type == MESH_TYPE.CARTOLA){idMeshs = 4;}
		if(type == MESH_TYPE.GUERREIRO){idMeshs = 5;}
		
		MeshOutfitChoose.Instance().meshs.Add(this);
		Refresh(Save.Instance().LoadIdMaterial());
	}
	
	public void Refresh(int idMaterial) {
		bool active = idMeshs == idMaterial;		
		gameObject.SetActive(active);
	}
	
	public void VerificaAbilitado(int idMaterial){
		if(Valoresoutfit.Instance().VerificaAbilitado(idMaterial) == false){
			gameObject.renderer.material.color = new Color(0,0,0,1);
		}else{
			gameObject.renderer.material.color = new Color(1,1,1,1);
		}
		
		Refresh(idMaterial);
	}
}

/*
 * Lazily created singleton that holds every MeshOutfit registered in Start. VerifyMesh, scheduled
 * by a near-zero Invoke, updates each of them with Save's current material ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshOutfitChoose : MonoBehaviour {
	public List<MeshOutfit> meshs;
	
	static MeshOutfitChoose instance;
	public static MeshOutfitChoose Instance() {
		if(instance == null) {
			GameObject o = new GameObject("MeshOutfitChoose");
			instance = o.AddComponent<MeshOutfitChoose>();
			instance.meshs = new List<MeshOutfit>();
		}
		return instance;
	}
	
	public void VerifyMeshAfterDelay() {
		Invoke ("VerifyMesh", 0.000001F);
	}
	
	public void VerifyMesh() {
		
		// Iterates backwards so destroyed entries can be removed without skipping items.
		for(int i=meshs.Count-1;i>=0;i--) {
			if(meshs[i] != null) {
				meshs[i].VerificaAbilitado(Save.Instance().GetIDMaterial());
				
			}else{
				meshs.RemoveAt(i);		
			}
		}
	}
}

/*
 * Persistent singleton that picks the character's material by ID and applies it to the object
 * tagged Frota. On first use, Instance creates it from a Resources prefab and keeps it across
 * scenes. Init or InitToGame must run first to find that object. SetMaterialByID then applies the
 * material, tints it black if it is locked, and refreshes meshes and counters. It saves the ID
 * only when Valoresoutfit reports it unlocked. IDs above 100 select secretMaterial.
 */
using UnityEngine;

public class MaterialsForChange : MonoBehaviour {
	private GameObject personagemForChange;
	public Material defaultMaterial;
	
	public Material[] materials;
	public Material materialAtual;
	public Material secretMaterial;
	
	int _idMaterial;
	
	private object[] moreOneClass;

	public int idMaterial{
		get{
			return _idMaterial;
		}
		
		set{
			_idMaterial = value;
			// Values below 100 wrap around the array: -1 becomes the last index and Length becomes
			// 0. Values of 100 or more are kept raw and select secretMaterial.
			if(_idMaterial<100){
				if(_idMaterial < 0){
					_idMaterial = materials.Length-1;
				}
				if(_idMaterial > materials.Length-1){
					_idMaterial = 0;
				}
				materialAtual = materials[_idMaterial];
			}else{
				materialAtual = secretMaterial;	
			}
		}
	}
	
	static MaterialsForChange instance = null;
	public static MaterialsForChange Instance()
	{
		if(instance == null)
		{
			GameObject p = (GameObject)Instantiate(Resources.Load("MaterialsForChange"));
			p.name = "MaterialsForChange";
	
			instance = p.GetComponent<MaterialsForChange>();
			DontDestroyOnLoad(p);
		}
		
		return instance;
	}
	
	private GameObject oldClass;
	void Awake(){
	}
	
	public void Init(){
		personagemForChange = GameObject.FindGameObjectWithTag("Frota");
		int id = Save.Instance().LoadIdMaterial();
		if(id > 100){
			// Turns a saved secret ID back into its base index: 6666 gives 0 and 3000 gives 3.
			id = id == 6666 ? 0 : id/1000;
		}
       
		SetMaterialByID(id);

	}

	public void InitToGame(){
		
		personagemForChange = GameObject.FindGameObjectWithTag("Frota");
		int id = Save.Instance().LoadIdMaterial();
		SetMaterialByID(id);
		
	}
	
	public void ChangeInGame(){
		
		LevelManager.LoadLevel(LevelManager.IN_GAME, true);
		
	}
	
	private int GetIDByMaterial(Material m){
		for(int i=0;i<materials.Length;i++){
			if(materials[i] == m)
				return i;
		}
		// A material missing from the array, such as secretMaterial if it is not listed, is
		// checked for locking as ID 0.
		return 0;
	}
	
	private Material GetMaterialByID(int idMaterial){
		if(idMaterial> 100)
			return secretMaterial;
		if(idMaterial<materials.Length)
			return materials[idMaterial];
		return null;
	}
	
	public bool colorButtonStart;
	public void SetMaterialByID(int materialID){
		idMaterial = materialID;

		SetMaterial(GetMaterialByID(idMaterial));
		MeshOutfitChoose.Instance().VerifyMeshAfterDelay();
		if(VerifyQuantNeed.Instance() != null) VerifyQuantNeed.Instance().ChamaContadores(idMaterial);
		// An unlocked ID is saved permanently. A locked one is stored only as temporary and flags
		// the blue star.
		if(Valoresoutfit.Instance().VerificaAbilitado(idMaterial) == true){
			Save.Instance().SaveIDMaterial(idMaterial);
			colorButtonStart = false;		//pintar a star menu
		}else{
			colorButtonStart = true;
			Save.Instance().SetTempIdMaterial(idMaterial);	//pintar a star blue menu
		}
	}
	

	
	private void SetMaterial(Material m) {
		personagemForChange.renderer.sharedMaterial = m;
		if(Valoresoutfit.Instance().VerificaAbilitado(GetIDByMaterial(m)) == false){
			personagemForChange.renderer.material.color = new Color(0,0,0,1);
		}else{
			personagemForChange.renderer.material.color = new Color(1,1,1,1);
		}
		
	}
	
	public void TrocaMaterial(int direction){
		// Stepping from a secret ID first returns to its base index, ignoring direction.
		if(idMaterial>100)
			idMaterial = idMaterial == 6666 ? 0 : idMaterial/1000;
		else
			idMaterial += direction;

		SetMaterialByID(idMaterial);
	}
}

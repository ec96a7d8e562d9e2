using UnityEngine;
using System.Collections.Generic;

public class SimpleTouchManager : MonoBehaviour {

	#region DEFAULTS
	public const int DEDO_NULL = -666;
	#endregion

	
	#region TOUCH
	
	public static bool touching{
		get{
			int touchesCount = 0;
			
			PLATAFORMA plataforma = GetPlataforma();
			if(plataforma == PLATAFORMA.IPHONE || plataforma == PLATAFORMA.ANDROID){
				touchesCount = Input.touches.Length;
			}else{
				touchesCount = (Input.GetMouseButton(0)?1:0);
			}

			return  touchesCount > 0;			
		}
	}
	#endregion

	#region GET DEDO
	
	//Retorna um dedo pelo ID
	public static Dedo GetDedoByID(int id){
		if(id == -1){

			if(Input.GetMouseButton(0)){
				
				return new Dedo(){position = Input.mousePosition,id = -1};
			}
		}else{
			Touch[]  auxTouches =  Input.touches;
			
			foreach(Touch t in auxTouches){	
				Dedo d = new Dedo();
				d.position = new Vector3(t.position.x,t.position.y,0);
				d.id = t.fingerId;
				dedos.Add(d);
				
				if(d.id == id){
					return d;					
				}
			}
		}

		return null;

	}
	#endregion

	#region PLATAFORMA
	
	private enum PLATAFORMA{
		ERROR 			= -1,
		MAC_PC_EDITOR 	=  0,
		IPHONE			=  1,
		ANDROID			=  2
	}

	
	private static PLATAFORMA GetPlataforma(){
		#if UNITY_EDITOR_OSX || UNITY_EDITOR_WIN || UNITY_STANDALONE_OSX || UNITY_STANDALONE_LINUX || UNITY_STANDALONE_WIN || UNITY_STANDALONE || UNITY_STANDALONE_LINUX || UNITY_STANDALONE_WIN 
			return PLATAFORMA.MAC_PC_EDITOR;
		#elif UNITY_IPHONE 

			return PLATAFORMA.IPHONE;

		#elif UNITY_ANDROID
		
			return PLATAFORMA.ANDROID;
		#else
		
			return PLATAFORMA.ERROR;
		#endif

	}
	#endregion
	
	#region LISTA
	//Retorna todos os dedos na tela
	public static List<Dedo> dedos{
		get{
			PLATAFORMA plataforma = GetPlataforma();

		List<Dedo> list = new List<Dedo>();
				
		if(touching){
		
					
			if(plataforma == PLATAFORMA.IPHONE || plataforma == PLATAFORMA.ANDROID){
				Touch[]  auxTouches =  Input.touches;
				foreach(Touch t in auxTouches){	
					Dedo d = new Dedo();
					d.position = new Vector3(t.position.x,t.position.y,0);
					d.id = t.fingerId;
					list.Add(d);
				}
				
			}else{
				if(Input.GetMouseButton(0)){
					Dedo d = new Dedo();
					d.position = Input.mousePosition;
					d.id = -1;
					list.Add(d);
				}
			}
		}
		return list;
		}
		
	}
	#endregion


}

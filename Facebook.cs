/*
 * Shows the facebook_icon and facebook_hand children only while the internet is reachable, and
 * opens a page URL when a touch's raycast hits this object's collider.
 */
using UnityEngine;

public class Facebook : MonoBehaviour {

	bool connected;

	GameObject hand;
	GameObject icon;

	/// <summary>
	/// -666 marks that no touch is being followed.
	/// </summary>
	int dedoID = -666;


	void Start () {
		icon = transform.Find("facebook_icon").gameObject;
		hand = transform.Find("facebook_hand").gameObject;
		SetSubActive(Application.internetReachability != NetworkReachability.NotReachable);		
	}

	void OnError(){
		SetSubActive(false);
	}

	void OnConnect(){
		SetSubActive(true);
	}

	void SetSubActive(bool val){
		connected = val;
		icon.SetActive(val);
		hand.SetActive(val);
	}

	void Click(){
		Application.OpenURL("https://www.facebook.com/selridor");
	}

	void Update () {
		
		// A new hit calls Click only while no touch is followed; the id is then kept until
		// SimpleTouchManager stops reporting it, so holding one touch opens the URL once.
		if(dedoID == -666){
			if(SimpleTouchManager.touching){
				for(int i = 0; i < SimpleTouchManager.dedos.Count; i++){
					Dedo _entry = SimpleTouchManager.dedos[i];
					Ray ray = Camera.mainCamera.ScreenPointToRay (_entry.position);	
					RaycastHit hit;
					if (Physics.Raycast (ray, out hit, 100)) {
						if (hit.collider.gameObject == this.gameObject) {
							dedoID = _entry.id;
							Click();
						}
					}	
				}
			}
		}else{
			if(SimpleTouchManager.GetDedoByID(dedoID) == null){
				dedoID = -666;
			}
		}
	}
}

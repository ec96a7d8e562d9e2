/*
 * Starts ad support through the RevMobUtils singleton when the scene starts, then requests a
 * fullscreen ad on every left mouse press or tap.
 */
using UnityEngine;

public class RevMobTest : MonoBehaviour {

	private const string Android = "YOUR_REVMOB_ANDROID_APP_ID";
	private const string IOS 	 = "YOUR_REVMOB_IOS_APP_ID";
	
	void Start () {
		
		RevMobUtils.Instance().Init(Android,IOS);	
	}
	
	
	void Update () {
		
		if(Input.GetMouseButtonDown(0)){
			RevMobUtils.Instance().ShowFullScreenAd();
		}
	}
	
}

/*
 * Wraps the RevMob ad SDK as a singleton that persists across scene loads and also serves as the
 * SDK's listener. Instance() creates the hosting GameObject and turns on the static isMobile flag.
 * Init must run next to start the SDK. After that, fullscreen ads can be created, hidden, shown at
 * once, shown after a delay or queued for the next Update. Every SDK callback is logged to an
 * in-memory list and the Unity console, then re-broadcast as a ReloadEvent whose type is the
 * matching Event_ constant.
 */
using UnityEngine;
using System.Collections.Generic;

public class RevMobUtils : EventListener, IRevMobListener{

	public const string Event_AdDidReceive 	      = "Event_AdDidReceive";
    public const string Event_AdDidFail           = "Event_AdDidFail";
	public const string Event_AdDisplayed         = "Event_AdDisplayed";
	public const string Event_UserClickedInTheAd  = "Event_UserClickedInTheAd";
	public const string Event_UserClosedTheAd     = "Event_UserClosedTheAd";
	public const string Event_InstallDidReceive   = "Event_InstallDidReceive";
	public const string Event_InstallDidFail      = "Event_InstallDidFail";

	public enum SYSTEM{
		ANDROID = 0,
		IOS     = 1
	}

	/// <summary>
	/// Only Instance() sets this flag; while it is false, Init, LoadFullScreenAd, RemoveAd and
	/// Update do nothing.
	/// </summary>
	private static bool isMobile = false;

	/// <summary>
	/// Null until Init runs with isMobile set; while it is null the load and show methods only log.
	/// </summary>
	private RevMob revmob;

 	#region SINGLETON
     private static RevMobUtils _instance;
     /// <summary>
     /// The GameObject is kept across scene loads, so the SDK session and its listeners survive
     /// scene changes.
     /// </summary>
     public static RevMobUtils Instance(){
         if(_instance == null){
             var gameObject = new GameObject("RevMobUtils");
             DontDestroyOnLoad(gameObject);
             _instance = gameObject.AddComponent<RevMobUtils>();			 
			 isMobile = true;
         }
         return _instance;
     }
    #endregion
	
	
	#region LOG
	/// <summary>
	/// Goes through Instance(), so logging before any other use creates the singleton.
	/// </summary>
	public static void Log(object o){
		Instance().outputMessages.Add(o.ToString());
		Debug.Log(o.ToString());
	}
	#endregion
	
	#region TO SECONS
	/// <summary>
	/// Keeps the text up to and including the first '.' plus one digit after it, then appends "s".
	/// 3.14159 gives "3.1s", and 5 (no '.') gives "5s". With numberOfNumbers at 2, the loop breaks
	/// on the second character after the point, so one decimal survives. float.ToString uses the
	/// current culture, so with a comma separator no '.' is found and every digit is kept.
	/// </summary>
	public static string ToSeconds(float time){
			
		string t = time.ToString();
		
		string returnValue = string.Empty;
		
		int numberOfNumbers = 2;
		int numberCountFloat = 0;
		bool init = false;
		
		for(int i=0;i<t.Length;i++){
		 	
			if(init){
				numberCountFloat++;
				if(numberCountFloat >= numberOfNumbers){
					break;
				}
			}
			returnValue +=  t[i].ToString();
			if(t[i].ToString() == "."){
				init = true;
			}
		}
		returnValue += "s";
		return returnValue;
   }
   #endregion
	
	
	#region LOG
	private List<string> _outputMessages;
	
	// Access the log
	public List<string> outputMessages{
		get{
			if(_outputMessages == null){
				_outputMessages = new List<string>();
				
			}
			return _outputMessages;
		}
	}
	#endregion
	
	#region INICIALIZAÇÃO
	/// <summary>
	/// The dictionary holds only the chosen platform's key, "Android" or "IOS", and the
	/// GameObject's name is passed to the SDK with it.
	/// </summary>
	public void Init(string systemID, SYSTEM system){
		if(isMobile){
						
			Dictionary<string,string> dictionary = new Dictionary<string,string>();
			
			if(system == SYSTEM.ANDROID){
				dictionary["Android"] = systemID;
			}else{
				dictionary["IOS"] = systemID;
			}
			
			revmob = RevMob.Start(dictionary,this.gameObject.name);	
		}
	}
	
	public void Init(string android, string ios){
		if(isMobile){			
			Dictionary<string,string> dictionary = new Dictionary<string,string>();
			dictionary["Android"] = android;
			dictionary["IOS"] = ios;			
			revmob = RevMob.Start(dictionary,this.gameObject.name);	
		}
	}
	#endregion
	
	#region FULLSCREEN	

	private RevMobFullscreen fullscreen;
	
	public void LoadFullScreenAd(){
		if(isMobile){	
			// Drops a show request queued earlier, so Update does not show the newly created ad
			// until ShowLoadedFullScreenAd is called again.
			needToShow = false;
			if(revmob != null){
				fullscreen = revmob.CreateFullscreen();
				Log("Load FullScreen Ad");
			}else{
				Log("Can not Load FullScreen Ad, revmob object is null");
			}
		}
	}
	
	public void RemoveAd(){
		if(isMobile && fullscreen != null){
			fullscreen.Hide();
			fullscreen = null;
		}
	}

	#endregion

	/// <summary>
	/// Shows the ad on the next frame after ShowLoadedFullScreenAd, once per request;
	/// without an ad loaded by LoadFullScreenAd the request is dropped.
	/// </summary>
	void Update(){
		if(isMobile && needToShow == true){
			if(fullscreen != null) fullscreen.Show();
			needToShow = false;
		}
	}
	
	private bool needToShow = false;

	/// <summary>
	/// Checks neither isMobile nor whether an ad is loaded; Update does both checks when it
	/// consumes the flag.
	/// </summary>
	public void ShowLoadedFullScreenAd(){
		needToShow = true;
	}
	
	public void ShowFullScreenAd(float delay){
		Invoke("ShowFullScreenAd",delay);
	}
	
	/// <summary>
	/// Asks the SDK to show a fullscreen ad directly, without using the object from
	/// LoadFullScreenAd, and unlike that method it does not check isMobile.
	/// </summary>
	public void ShowFullScreenAd(){
		if(revmob != null){
			revmob.ShowFullscreen();
			Log("Open FullScreen AD");
		}else{
			Log("Can not open FullScreen AD, revmob object is null");
		}
	}

	/// <summary>
	/// Each callback sends listeners only the event type, not the ad type or message string, which
	/// goes to the log alone.
	/// </summary>
	public void AdDidReceive (string revMobAdType) {
        Log("AdDidReceive: " + revMobAdType);
		DispatchEvent(new ReloadEvent(Event_AdDidReceive)); 
    }

    public void AdDidFail (string revMobAdType) {
        Log("AdDidFail: " + revMobAdType);
		DispatchEvent(new ReloadEvent(Event_AdDidFail));
    }

    public void AdDisplayed (string revMobAdType) {
        Log("AdDisplayed: " + revMobAdType);
		DispatchEvent(new ReloadEvent(Event_AdDisplayed));
    }

    public void UserClickedInTheAd (string revMobAdType) {
        Log("UserClickedInTheAd: " + revMobAdType);
		DispatchEvent(new ReloadEvent(Event_UserClickedInTheAd));
    }

    public void UserClosedTheAd (string revMobAdType) {
        Log("UserClosedTheAd: " + revMobAdType);
		DispatchEvent(new ReloadEvent(Event_UserClosedTheAd));
    }

    public void InstallDidReceive (string message) {
        Log("InstallDidReceive: " + message);
		DispatchEvent(new ReloadEvent(Event_InstallDidReceive));
    }

    public void InstallDidFail (string message) {
        Log("InstallDidFail: " + message);
		DispatchEvent(new ReloadEvent(Event_InstallDidFail));
    }

 	
}

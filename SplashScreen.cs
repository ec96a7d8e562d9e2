/*
 * Shows a splash image behind a full-screen colour overlay and then loads the next scene. Each
 * state starts an iTween value tween on the overlay's alpha, and its completion callback moves to
 * the preset next state, giving the chain INITIAL, ENTER, WAIT, EXIT, LOADING. OnGUI redraws the
 * current colour every GUI pass through a 1x1 texture stretched over the screen. Start separately
 * scales the image up across the enter, wait and exit times.
 */
using System.Collections;
using UnityEngine;

public class SplashScreen : MonoBehaviour {
	public Color enterColor = Color.black;
	public Color exitColor = Color.black;
	
	public float exitScale = 1.1f;
	
	public float enterTime = 1f;
	public float waitTime = 2f;
	public float exitTime = 0.8f;
	
	public GameObject image;
	
	private Texture2D tex;
	
	private STATE nextState;
	
	
	private float time;
	private Color currentColor;
	private float elapsedTime;
	
	private enum STATE
	{
		INITIAL = -1,
		ENTER,
		WAIT,
		EXIT,
		LOADING
	}
	
	private STATE _state;
	private STATE state
	{
		get
		{
			return _state;
		}
		set
		{
			_state = value;
			elapsedTime = 0;
		}
	}
	
	public string sceneToLoad;
	
	// Use this for initialization
	void Start () 
	{
		// exitScale becomes a multiple of the image's current x scale: an x of 2 and 1.1 give 2.2
		// on all three axes.
		exitScale = image.transform.localScale.x * exitScale;
		image.SetActive(false);
		tex = new Texture2D(1, 1);
		currentColor = enterColor;
		SetState(STATE.INITIAL);
		Hashtable args = new Hashtable();
		// With defaults the scale tween lasts 1 + 2 + 0.8 = 3.8 seconds.
		args["time"] = enterTime+waitTime+exitTime;
		args["easetype"] = iTween.EaseType.easeOutSine;
		args["scale"] = new Vector3(exitScale, exitScale, exitScale);
		iTween.ScaleTo(image, args);
	}
	
	void OnGUI()
	{
		// Before ENTER the overlay shows enterColor directly.
		if(state == STATE.INITIAL)
		{
			tex.SetPixel(0, 0, enterColor);
			tex.Apply();
		}
		else
		{
			tex.SetPixel(0, 0, currentColor);
			tex.Apply();
		}
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tex);
	}
	
	private void SetState(STATE newState)
	{
		state = newState;
		elapsedTime = 0;
		if(state == STATE.INITIAL)
		{
			// A one-second hold: from and to are both the enter alpha, so the tween only serves as
			// a timer before ENTER.
			time = 1.0f;
			nextState = STATE.ENTER;
			
			currentColor = enterColor;
			
			Hashtable hash = new Hashtable();
			hash["time"] = time;
			hash["from"] = currentColor.a;
			hash["to"] = currentColor.a;
			hash["onupdate"] = "OnUpdateColor";
			hash["onupdatetarget"] = gameObject;
			hash["oncomplete"] = "OnCompleteUpdateColor";
			hash["oncompletetarget"] = gameObject;
			iTween.ValueTo(gameObject, hash);
		}
		else if(state == STATE.ENTER)
		{
			image.SetActive(true);
			time = enterTime;
			nextState = STATE.WAIT;
			
			Hashtable hash = new Hashtable();
			hash["time"] = time;
			// Alpha going from 1 to 0 uncovers the now active image from under the enter colour.
			hash["from"] = 1f;
			hash["to"] = 0f;
			hash["onupdate"] = "OnUpdateColor";
			hash["onupdatetarget"] = gameObject;
			hash["oncomplete"] = "OnCompleteUpdateColor";
			hash["oncompletetarget"] = gameObject;
			iTween.ValueTo(gameObject, hash);
		}
		else if(state == STATE.WAIT)
		{
			time = waitTime;
			nextState = STATE.EXIT;
			
			// Switches to the exit colour at zero alpha so the overlay stays clear during the
			// wait, which is again a timer-only tween.
			currentColor = new Color(exitColor.r, exitColor.g, exitColor.b, 0);
			
			Hashtable hash = new Hashtable();
			hash["time"] = time;
			hash["from"] = 0f;
			hash["to"] = 0f;
			hash["onupdate"] = "OnUpdateColor";
			hash["onupdatetarget"] = gameObject;
			hash["oncomplete"] = "OnCompleteUpdateColor";
			hash["oncompletetarget"] = gameObject;
			iTween.ValueTo(gameObject, hash);
		}
		else if(state == STATE.EXIT)
		{
			time = exitTime;
			nextState = STATE.LOADING;
			
			Hashtable hash = new Hashtable();
			hash["time"] = time;
			hash["from"] = 0f;
			// Alpha going from 0 to 1 covers the screen in the exit colour before loading.
			hash["to"] = 1f;
			hash["onupdate"] = "OnUpdateColor";
			hash["onupdatetarget"] = gameObject;
			hash["oncomplete"] = "OnCompleteUpdateColor";
			hash["oncompletetarget"] = gameObject;
			iTween.ValueTo(gameObject, hash);
		}
		else if(state == STATE.LOADING && sceneToLoad != string.Empty)
		{
			// Reached after EXIT completes; no further tween is started, so the chain stops here.
			LevelManager.LoadLevel(sceneToLoad);
		}
	}
	
	/// <summary>
	/// Called by name on each tween update; only alpha changes, so the colour chosen by the state
	/// is kept.
	/// </summary>
	private void OnUpdateColor(float alpha)
	{
		currentColor.a = alpha;
	}
	
	/// <summary>
	/// iTween calls this by name on completion, which is what advances the state.
	/// </summary>
	private void OnCompleteUpdateColor()
	{
		SetState(nextState);
	}
	
}

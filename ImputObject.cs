using UnityEngine;

/* 
	This demo scripts shows you how to implement the iPhone Virtual Keyboad onto GUI elements.
	To use it you'll need to attach this script to any Button object that you want to transform
	into an Input Field. As simple as that.
	
	
	Warning :
	This script is not optimized for HUGE strings. 
*/

public class ImputObject : MonoBehaviour {

private const string placeHolderText = "Enter Name";  // optional
private const int limitCharacters = 10; // maximo de caracteres
	[HideInInspector]
	public SpriteText playerName;
	
	private TouchScreenKeyboard keyboard;
	public SpriteText nullName;
	/// <summary>
	/// -666 means no finger is being tracked.
	/// </summary>
	int dedoID = -666;
	bool completed = false;


	/// <summary>
	/// The last ImputObject to run Awake is the one Instance returns.
	/// </summary>
	static ImputObject instance;
	public static ImputObject Instance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		this.completed = false;
		playerName = GetComponent<SpriteText>();
		// A saved name is shown again; otherwise the field starts empty and nullName shows the
		// placeholder.
		if(Save.Instance().LoadNameRancking() != string.Empty)
		{
			playerName.Text = Save.Instance().LoadNameRancking();
		}
		else
		{
			playerName.Text = string.Empty;
		}
		nullName.Text = placeHolderText;	
	}
	
	
	public void RemoveEntradaTexto()
	{
		// keyboard stays null until OpenKeyboard has run once.
		if(GameUtils.runningOnMobile && keyboard != null)
		{
			this.keyboard.active = false;
		}
	}
	
	// opens the native virutal keyboard 
	void OpenKeyboard()
	{
		this.completed = false;
		this.keyboard = TouchScreenKeyboard.Open(playerName.Text,TouchScreenKeyboardType.Default, false, false, false, false, placeHolderText);
	}
	
	void Update () {
		
		UpdateText();

		//click area kind of a hack
		if(dedoID != -666)
		{
			Dedo dedo = SimpleTouchManager.GetDedoByID(dedoID);
			if(dedo == null)
			{
				dedoID = -666;
				OpenKeyboard();
				return;
			}
		}
		else if(SimpleTouchManager.touching)
		{
			for(int i = 0;i < SimpleTouchManager.dedos.Count;i++)
			{
				Ray ray = Camera.main.ScreenPointToRay(SimpleTouchManager.dedos[i].position);
				RaycastHit hit;
				// The first finger whose ray hits this object within 1000 units is tracked.
				if(Physics.Raycast(ray,out hit,1000))
				{
					if(hit.collider.gameObject == this.gameObject)
					{
						dedoID = SimpleTouchManager.dedos[i].id;
						break;
					}
				}
			}
		}

		nullName.renderer.enabled = IsEmpty();
		playerName.renderer.enabled = !IsEmpty();

	}


	/// <summary>
	/// Has a side effect: placeholder text in playerName is cleared. Empty or all-space names such
	/// as "   " count as empty.
	/// </summary>
	public bool IsEmpty()
	{

		if(playerName.Text == placeHolderText)
		{
			playerName.Text = string.Empty;
		}

		if(playerName.Text == string.Empty)
		{
			return true;
		}
		
		string espacos = string.Empty;
		for(int i = 0; i < playerName.Text.Length; i++)
		{
			espacos += " ";
		}
		
		if(playerName.Text == espacos)
		{
			return true;
		}		
		
		return false;
	}
	
	void UpdateText()
	{

		if(!completed && GameUtils.runningOnMobile && keyboard != null)
		{
			// An empty keyboard buffer becomes the placeholder, which IsEmpty then clears, so
			// nullName shows.
			string text = (keyboard.text == string.Empty ? placeHolderText : keyboard.text);
			this.SetText(text);
			if(keyboard.done)
				this.OnCompleteText();
		}
	}
	
	void SetText(string text)
	{
		string tmp = text;

		// Cuts to 10 characters before filtering, so "ab-cdefghijk" becomes "ab-cdefghi", then
		// "abcdefghi", 9 long.
		if (tmp.Length > limitCharacters)
		{
			tmp = tmp.Substring(0,limitCharacters);
		}

		int k; // caracter
		string nameNew = string.Empty; // nova string com caracteres modificados
		for(int i = 0; i < tmp.Length; i++)
		{
			k = tmp[i];
			// Only ASCII letters, digits and space are kept; accented letters and symbols are
			// dropped.
			if((k >= 65 && k <= 90) // A-Z
			 || (k >= 97 && k <=122)  // a-z
			 || (k >= 48 && k <= 57) // 0-9 
			 || (k == 32) ) // space
			{
				nameNew += tmp[i];
			}
		}
		playerName.Text = nameNew;
	}

	// draws the actual input elements for PC and Web
	void OnGUI () {
		
		if(!IsMobile() && !completed)
		{
			this.SetText(GUI.TextField(new Rect(10,Screen.height-50,250,50), playerName.Text));
			
			if(GUI.Button(new Rect(10+255,Screen.height-50,50,50),"OK"))
				this.OnCompleteText();
		}
		
	}
	
	void OnCompleteText()
	{
		Debug.Log("Ta Da");
		this.completed = true;
	}

	bool IsMobile()
	{
		return true;
	}
}

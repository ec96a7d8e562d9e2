/*
 * Fills a ten-row leaderboard from the ranking server. Start asks RankingManager for ten results
 * and hides the row icons. OnGetRankingData then fills the rows, crowns and icons, tints this
 * device's entry green, and fills a separate bar for that entry, which is shown only when the
 * entry falls beyond the ten rows. OnError shows the connection error object.
 */
using UnityEngine;

public class RanckingController : MonoBehaviour {

	public SpriteText[] nomes;
	public SpriteText[] points;
	public SpriteText[] pos;
	public PackedSprite[] icons;
	public PackedSprite[] crowns;
	public SpriteText myPosition;
	public SpriteText myName;
	public SpriteText myScore;
	public PackedSprite myIcon;
	public GameObject loading;
	public GameObject connectonError;
	public GameObject myRanckingBar;
	
	void Start () 
	{
		RankingManager.Instance().GetGameRanking(10, OnGetRankingData, OnError);
		
		for(int i = 0; i < icons.Length; i++)
		{
			icons[i].gameObject.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Moves a crown to the right end of the name text: the name's x plus its rendered width,
	/// raised 0.12, at z 11.
	/// </summary>
	void PosicionaCoroinha(SpriteText nameObject, GameObject coroinha)
	{
		Vector3 nameOpponentPos = nameObject.transform.position;
		nameOpponentPos.x = nameOpponentPos.x + nameObject.GetWidth(nameObject.Text);
		
		Vector3 newPos = new Vector3(nameOpponentPos.x, nameOpponentPos.y + 0.12f, 11);
		coroinha.transform.position = newPos;
	}
	
	/// <summary>
	/// Works like the crown placement, but sits 0.2 further right and at z -1.
	/// </summary>
	void PosicionaIcon(SpriteText nameObject, GameObject icon)
	{
		Vector3 nameOpponentPos = nameObject.transform.position;
		nameOpponentPos.x = nameOpponentPos.x + nameObject.GetWidth(nameObject.Text);

		Vector3 newPos = new Vector3(nameOpponentPos.x + 0.2f, nameOpponentPos.y, -1);
		icon.transform.position = newPos;
		
		Debug.LogWarning("calculo pos MyIcon = " + icon.transform.position);
		
	}
	
	
	void OnGetRankingData(System.Collections.Generic.List<RankingData> list)
	{
		
		RankingData myRank = null;
		for(int i = 0; i < list.Count; i++)
		{
			// Only the first ten entries fill rows; later entries are checked only against this
			// device's id.
			if(i < 10)
			{
				this.nomes[i].Text = list[i].nick;
				this.points[i].Text = list[i].points.ToString() + "m";
				this.pos[i].Text = list[i].position.ToString();
				this.icons[i].gameObject.SetActive(true);
				// Tags above 100 all show animation "6"; for example, tag "150" plays "6" and tag
				// "3" plays "3".
				if(int.Parse(list[i].tag) > 100)
				{
					this.icons[i].PlayAnim("6");
				}
				else
				{
					this.icons[i].PlayAnim(list[i].tag);
				}
				
				
				if(i >= list.Count - 2)
				{
					loading.SetActive(false);
				}
				
				if(i < 3)
				{
					//-----------Posiciona as Coroinhas-----------
					PosicionaCoroinha(this.nomes[i], crowns[i].gameObject);
					//--------------------------------------------------
				}
			}
			
			//cores, muda cor do player
			if(list[i].deviceid == RankingManager.Instance().deviceid)
			{
				myRank = list[i];
				// Inside the top ten, the row itself is tinted green and the separate bar is
				// hidden; beyond the top ten, the bar is shown instead.
				if(i < 10)
				{
					this.nomes[i].renderer.material.color = new Color(0f,1f,0f,1f);
					this.points[i].renderer.material.color = new Color(0f,1f,0f,1f);
					this.pos[i].renderer.material.color = new Color(0f,1f,0f,1f);
					myRanckingBar.SetActive(false);
				}
				else
				{
					myRanckingBar.SetActive(true);
				}
			}
		}//fim for
		loading.SetActive(false);
		// With no entry for this device, the bar stays hidden and only the log line is written.
		if(myRank != null)
		{
			myIcon.PlayAnim(int.Parse(myRank.tag) > 100 ? "6" : myRank.tag);
			myPosition.Text = myRank.position.ToString();			
			myName.Text = myRank.nick;
			myScore.Text = myRank.points.ToString();
			
			this.myPosition.renderer.material.color = new Color(0f,1f,0f,1f);
			this.myName.renderer.material.color = new Color(0f,1f,0f,1f);
			this.myScore.renderer.material.color = new Color(0f,1f,0f,1f);
				
			// The icon is placed after the position text in the bar, using the same width
			// measurement as the crowns.
			this.PosicionaIcon(myPosition, myIcon.gameObject);
			
		}
		else
		{
			
			myRanckingBar.SetActive(false);
			Debug.Log("Nao estou na lista, some com esse retangulo ai >_<");
		}

		
	}
	
	void OnError()
	{
		Debug.LogError("No connection found...");
		
		// The loading object is left as it is; only the error object is switched on.
		connectonError.SetActive(true);
		
	}
}

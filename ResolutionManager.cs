using UnityEngine;

public class ResolutionManager : MonoBehaviour 
{
	
	public static float inches
	{
		get
		{
			float dpi = Screen.dpi;
			// Diagonal in inches from pixel size, e.g. 1280x1024 at 160 dpi gives about 10.2.
			return Mathf.Sqrt(Mathf.Pow(Screen.width/dpi, 2) + Mathf.Pow(Screen.height/dpi, 2));
		}
	}

	public bool isTablet
	{
		get
		{
			if(inches >= 6f)
			{
				return true;
			}
			return false;
		}
	}
	
	public static Vector2 aspectRatio
	{
		get
		{
			return GetAspectRatio (Screen.width, Screen.height);
		}
	}
	
	public static Vector2 GetAspectRatio(int screenWidth, int screenHeight)
	{
		float ar = (screenWidth * 1.0f / screenHeight * 1.0f);
		// Stays 0 if no whole multiple is found below 100000, which returns (0,0).
		int multiplier = 0;
		// Finds the smallest i for which i*ar is whole, e.g. 1280x1024 gives 1.25, then i=4 gives
		// (5,4).
		for(int i = 1; i < 100000; i++)
		{
			//calcula o aspect ratio multiplicado por 'i'
			float num = i * ar;
			
			//se num for um numero inteiro encontramos o resultado
			if(num == Mathf.CeilToInt(num) || num == Mathf.FloorToInt(num))
			{
				multiplier = i;
				break;
			}
		}
			
		// obtem o aspect ratio normal x:y
		Vector2  normalAR = new Vector2(multiplier * ar, (float)multiplier);
		
		return normalAR;
	}

}

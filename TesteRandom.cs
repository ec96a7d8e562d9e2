using UnityEngine;

public class TesteRandom : MonoBehaviour {

	// Use this for initialization
	void Start () {
		for(int i = 0; i < 50; i++)
		{
			// Upper bound is exclusive, so values run 0 to 9.
			int randomNum = Random.Range(0, 10);
			Debug.Log(randomNum);	
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

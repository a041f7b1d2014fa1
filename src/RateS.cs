using UnityEngine;

public class RateS : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Opens the game's store page outside the app.
	/// </summary>
	void OnMouseDown(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.amazingmaze");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

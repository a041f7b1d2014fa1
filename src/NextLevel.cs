/*
 * On click, loads the next scene in build order, or reloads the current scene when it is the last
 * one. An object named "ToIntro" also requests scene 0, and Escape loads scene 0 at any time.
 */
using UnityEngine;

public class NextLevel : MonoBehaviour {

	public GameObject LoadingL;
	public GameObject TimerTxt;
	// Use this for initialization
	void Start () {
		
	}
	void OnMouseDown(){
		if (Application.loadedLevel != Application.levelCount - 1) {
			TimerTxt.SetActive(false);
			LoadingL.SetActive(true);
			Application.LoadLevel (Application.loadedLevel + 1);
		}
		else if (Application.loadedLevel == Application.levelCount - 1){
			Application.LoadLevel(Application.loadedLevel);
		}
		if(gameObject.name == "ToIntro")
		{
			Application.LoadLevel(0);
		}
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel(0);
		}
	}
}

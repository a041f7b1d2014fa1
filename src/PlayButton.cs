/*
 * Sets up the level menu from two stored values, "Char" and "Level". A stored "Char" of 1 shows
 * GlowBoy and 2 shows GlowGirl, and either one lights the first level and unlocks levels; 0 shows
 * the select-character prompt. Clicking loads the next scene only after a character has been
 * chosen.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour {

	public GameObject GlowBoy;
	public GameObject GlowGirl;
	public GameObject selectCharMessage;
	public GameObject[] Levels;
	public GameObject[] BackLevelGlow;
	void Start () {
		if (PlayerPrefs.GetInt ("Char") == 1) {
			Levels[0].GetComponent<SpriteRenderer>().color = Color.white;
			GlowBoy.SetActive (true);		
			LevelCheck();
			selectCharMessage.SetActive(false);
		}
		else if (PlayerPrefs.GetInt ("Char") == 2) {
			Levels[0].GetComponent<SpriteRenderer>().color = Color.white;
			GlowGirl.SetActive(true);
			selectCharMessage.SetActive (false);
			LevelCheck();
		}		
		else if(PlayerPrefs.GetInt ("Char") == 0){			
			// GetInt returns 0 for a missing key, so the prompt also appears when nothing has been
			// saved yet.
			selectCharMessage.SetActive(true);
		}
	}
	/// <summary>
	/// Lights the first "Level" entries, enabling their colliders and back glows; for example, a
	/// stored 3 unlocks Levels[0] to Levels[2]. Both arrays need at least that many entries.
	/// </summary>
	private void LevelCheck(){
		if(PlayerPrefs.GetInt ("Level") != Application.levelCount - 1){
			for(int i =0; i < PlayerPrefs.GetInt("Level"); i++){
				Levels[i].GetComponent<SpriteRenderer>().color = Color.white;
				Levels[i].GetComponent<Collider>().enabled = true ;
				BackLevelGlow[i].SetActive (true);
			}
		}
		else if(PlayerPrefs.GetInt ("Level") == Application.levelCount -1){
			for(int i =0; i < Application.levelCount -1; i++){
				Levels[i].GetComponent<SpriteRenderer>().color = Color.white;
				Levels[i].GetComponent<Collider>().enabled = true ;
				BackLevelGlow[i].SetActive (true);
			}
		}
	}
	void OnMouseDown(){		
		if (PlayerPrefs.GetInt ("Char") != 0) {
			Application.LoadLevel (Application.loadedLevel + 1);
		}
	}
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit();
		}
	}
}

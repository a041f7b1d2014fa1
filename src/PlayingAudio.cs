/*
 * Plays the attached AudioSource when the stored "Volume" is 0, which is also the default for a
 * missing key, and stops it when the value is 1.
 */
using UnityEngine;

public class PlayingAudio : MonoBehaviour {
	
	void Start () {		
		if(PlayerPrefs.GetInt ("Volume") == 0){
			gameObject.GetComponent<AudioSource>().Play ();
		}
		else if(PlayerPrefs.GetInt("Volume") == 1){
			gameObject.GetComponent<AudioSource>().Stop();
		}
	}
	
	void Update () {
	
	}
}

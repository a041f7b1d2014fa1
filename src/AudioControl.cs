/*
 * Mute button for background music, saved in PlayerPrefs "Sound" (0 means on, 1 means muted).
 * Awake applies the saved state. A click finds the "MusicManager" tagged source if none is
 * assigned, then flips the sprite, the saved value and playback together.
 */
using UnityEngine;
using UnityEngine.UI;
public class AudioControl : MonoBehaviour {
	public Sprite Mute;
	public Sprite SoundOn;
	bool MuteS;
	public AudioSource Musicpl;
	void Awake(){

		if(PlayerPrefs.GetInt("Sound")==0)
		{
			gameObject.GetComponent<Image>().sprite = SoundOn;
			if(Musicpl) Musicpl.Play();
		}
		else{
			gameObject.GetComponent<Image>().sprite = Mute;
			if(Musicpl) Musicpl.Pause();
			MuteS = true;
		}
	}

	void OnMouseDown()
	{
		if(!Musicpl)
		{
			Musicpl=GameObject.FindGameObjectWithTag("MusicManager").GetComponent<AudioSource>();
			if(!Musicpl)
				return;
		}

		if(MuteS)
		{
			gameObject.GetComponent<Image>().sprite = SoundOn;
			PlayerPrefs.SetInt("Sound",0);
			Musicpl.Play();
		}else{
			gameObject.GetComponent<Image>().sprite =Mute;
			PlayerPrefs.SetInt("Sound",1);
			Musicpl.Pause();
		}

		MuteS=!MuteS;

	}
}

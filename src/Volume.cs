/*
 * Music on or off is stored as the PlayerPrefs int "Volume": 0 plays the AudioSource on
 * AudiGameObject and 1 stops it. The object named "VolumeP" shows the matching icon at start, and
 * clicking the "VolumeON" or "VolumeOFF" object flips the setting, swaps the icons and applies it.
 */
using UnityEngine;

public class Volume : MonoBehaviour {
	
	public GameObject VolumeOn, VolumeOFF, AudiGameObject;
	
	void Start () 
	{
		if (PlayerPrefs.GetInt("Volume") == 0)
		{
			AudiGameObject.GetComponent<AudioSource>().Play();
		}
		else
		if (PlayerPrefs.GetInt("Volume") == 1)
		{
			AudiGameObject.GetComponent<AudioSource>().Stop();
		}
		
		if (gameObject.name == "VolumeP")
		{
			if (PlayerPrefs.GetInt("Volume") == 0)
			{
				VolumeOn.SetActive(true);
			}
			else
			if (PlayerPrefs.GetInt("Volume") == 1)
			{
				VolumeOFF.SetActive(true);
			}
		}
		
	}
	
	void OnMouseDown()
	{
		if (gameObject.name == "VolumeON")
		{
			// Storing 1 keeps the music off in later scenes, because Start reads this key to
			// choose between Play and Stop.
			PlayerPrefs.SetInt("Volume", 1);
			VolumeOn.SetActive(false);
			VolumeOFF.SetActive(true);
			AudiGameObject.GetComponent<AudioSource>().Stop();
		}
		else
		if (gameObject.name == "VolumeOFF")
		{
			PlayerPrefs.SetInt("Volume", 0);
			VolumeOFF.SetActive(false);
			VolumeOn.SetActive(true);
			AudiGameObject.GetComponent<AudioSource>().Play();
		}
	}
	
	void Update () 
	{
	
	}
}

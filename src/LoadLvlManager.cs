/*
 * Picks the scene for the next level from the lower of Spesficlvl and lvlReached, and sends the
 * player to Tutorial until TutInit is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
 
public class LoadLvlManager : MonoBehaviour {
	int LoadLvlI;
	public void LoadLvl()
    {
        if (PlayerPrefs.GetInt("Spesficlvl") < PlayerPrefs.GetInt("lvlReached"))
        {
            LoadLvlI = PlayerPrefs.GetInt("Spesficlvl");
        }
        else{ LoadLvlI = PlayerPrefs.GetInt("lvlReached"); }
        // Stored indices start at zero, so a stored 3 loads Lvl4 and a stored 4 loads Single.
        LoadLvlI = LoadLvlI + 1;
        if (PlayerPrefs.GetInt("TutInit") == 0)
        {
            SceneManager.LoadScene("Tutorial");
        }
        else if (LoadLvlI == 1 || LoadLvlI == 2 || LoadLvlI == 3 || LoadLvlI == 4 || LoadLvlI == 7 || LoadLvlI == 8 || LoadLvlI == 11 || LoadLvlI == 12 || LoadLvlI == 13) {
            SceneManager.LoadScene("Lvl" + LoadLvlI);
        }
        else { SceneManager.LoadScene("Single"); }
    }
}

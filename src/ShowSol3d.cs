/*
 * Toggles the solution camera on click. While "hint" is 0 it opens freely and counts the use;
 * later openings go through the ad dialog at 150 coins, and closing never costs.
 */
using UnityEngine;

public class ShowSol3d : MonoBehaviour {

	public GameObject SolCam;

	public Manager3D manger;

	public GameObject AdsDialog;

	void OnMouseDown()
	{
		int ViewsSolMz=PlayerPrefs.GetInt("hint");

		if(ViewsSolMz>0)
		{
			if(SolCam.activeSelf)
				SolCam.SetActive(false);
				else
				manger.AdsDialog.StartAdDialog(150, true,null);
		}

		else
		{
			SolCam.SetActive(!SolCam.activeSelf);
			PlayerPrefs.SetInt("hint",ViewsSolMz+1);
		}
	}
}

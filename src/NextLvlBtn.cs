/*
 * On click, plays an optional sound and shows the loading object. It then loads scene 1 in
 * single-player or leaves through MultiPManager in multiplayer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextLvlBtn : MonoBehaviour {

	public GameObject Loading;
	public bool MultipLayer;
	public MultiPManager MultiManager;
	public AudioSource ClickSfx;
	void OnMouseDown()
	 {
		if(ClickSfx != null)
		{
			ClickSfx.Play();
		}
		Loading.SetActive(true);
		
		if(MultipLayer == false)
		{
		SceneManager.LoadScene(1);
		}
		else
		{
			MultiManager.LeaveScene();
		}
	 }
}

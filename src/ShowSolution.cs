/*
 * Counts up toward timeToHint and then makes the hint button available at full opacity. Pressing
 * it before then shows the time remaining; pressing it afterwards enables the top solution camera
 * and starts SolutionCam's countdown.
 */
using UnityEngine;

public class ShowSolution : MonoBehaviour {

	public Camera TopCamSolution;
	public SolutionCam SolutionSc;
	public float timer;
	public bool allowHint;
	public GameObject Txt;
	public GameObject messageBox;
	public bool Lock1;
	
	public float timeToHint = 120;

	// Use this for initialization
	void Start () {
	
	}
	public void ShowSolutionM(){
		if(allowHint == false){
			messageBox.SetActive(true);
			// With timeToHint 120 and timer 45.3, the remainder is 75, so the message reads "1 min
			// 15 sec".
			Txt.GetComponent<TextMesh>().text = "Hint will be enabled in " + ((int)timeToHint - (int)timer)/60 + " min " + ((int)timeToHint - (int)timer -((int)timeToHint - (int)timer)/60 * 60 )+ " sec";
		}
		if (allowHint == true){
			TopCamSolution.enabled = true;
			SolutionSc.Lock1 = false;
		}
	}
	void FixedUpdate(){
		timer += Time.deltaTime;
		// Lock1 keeps the hint from being re-armed until SolutionCam clears it.
		if(timer >= timeToHint && Lock1 == false){
			allowHint = true;
			GetComponent<UnityEngine.UI.Image> ().color = Color.white;
			timer =0;
			Lock1 = true;
		}
	}
}

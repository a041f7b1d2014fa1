/*
 * Once ShowSolution clears Lock1, counts ShowMapTimerInp seconds and then turns off TopView. It
 * also restarts ShowSolution's timer, hint flag and lock, and dims the hint button to 0.3 alpha,
 * so the hint wait begins again. A click hides the view at once.
 */
using UnityEngine;

public class SolutionCam : MonoBehaviour {

	public float timer;
	public Camera TopView;
	public bool Lock1;
	public ShowSolution showSolution;
	// Use this for initialization
	void Start () {
	
	}
	void OnMouseDown(){
		TopView.enabled = false;
	}
	public float ShowMapTimerInp = 5;
	// Update is called once per frame
	void Update () {
		if (this.enabled == true && Lock1 == false) {
			timer += Time.deltaTime;
			if(timer >= ShowMapTimerInp){
				TopView.enabled = false;
				Lock1 = true;
				timer = 0;
				showSolution.timer = 0;
				showSolution.Lock1 = false;
				showSolution.allowHint = false;
				showSolution.GetComponent<UnityEngine.UI.Image>().color = new Color(1,1,1,0.3f);
			}
		}
	}
}

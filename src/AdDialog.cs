/*
 * Holds the coin cost, solution-camera flag and calling ShowMz for a coin-or-ad prompt, then shows
 * the cost and opens the dialog. EnDisableControl changes the player controls only while the
 * camera controls are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdDialog : MonoBehaviour
{

	public Text CoinReqText;
	public RewardAdsBtn RewardBtnSc;
	public int coinRqd;
	public bool ShowSolCam;

	public ShowMz showMzSC;
	public GameObject PlControls, CamControls;
	public Manager3D manager;
	public void StartAdDialog(int reqCoinsx, bool ShowSolCamx,ShowMz showMzSCx)
	{
		showMzSC=showMzSCx;
		coinRqd=reqCoinsx;
		ShowSolCam=ShowSolCamx;
		CoinReqText.text = "X " + coinRqd;
		gameObject.SetActive(true);
	}

	public void EnDisableControl(bool Active)
	{

		if(!CamControls.activeSelf)
		{

		// Hiding the controls first releases the walk button, so the player stops instead of
		// walking on unseen.
		if(!Active)
		manager.ContrBtnSC.OnMouseUp();
		
		PlControls.SetActive(Active);
		}
	}
}

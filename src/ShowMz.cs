/*
 * Trigger zone for the top-down maze view. In single player, entering opens the ad dialog at 100
 * coins with this object passed in. In multiplayer it moves the camera up at once. ShowTopMAze
 * either turns off player gravity and lifts the camera, or shows the solution camera.
 */
using UnityEngine;

public class ShowMz : MonoBehaviour
{
	public bool ShowSolCam;
	public LvlEnvSC lvlenv;
	public Manager3D manager;
	public Vector3 TopViewcampos,TopViewcamRot;
	public bool Multiplayer;
	void OnTriggerEnter(Collider other)
	{
		if(other.tag=="Player")
		{
			if(!Multiplayer)
			lvlenv.manager.AdsDialog.StartAdDialog(100, false,this);
			else
			{
				manager.MoveCamtoTop(TopViewcampos,TopViewcamRot);
				 manager.camCtrl.Startv(Vector3.zero, TopViewcampos);
			}
		}
	}

	public void ShowTopMAze()
	{
		if(lvlenv.manager&&!ShowSolCam)
		{
			lvlenv.manager.Player.GetComponent<Rigidbody>().useGravity=false;
			 lvlenv.manager.MoveCamtoTop(TopViewcampos,TopViewcamRot);
			 lvlenv.manager.camCtrl.Startv(Vector3.zero, TopViewcampos);
		}

		else if(ShowSolCam)
		{
			lvlenv.manager.SolCam.gameObject.SetActive(true);
		}
	}
}

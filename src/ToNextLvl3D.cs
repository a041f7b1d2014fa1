/*
 * Level exit. On the first player entry it plays the exit effect, hides the main buttons and
 * slides the player to this object over 0.25 s (tmr grows 4 per second). Then it releases the walk
 * button, and once tmr passes 5, about 1.25 s after entry, calls ToNextLvl.
 */
using UnityEngine;

public class ToNextLvl3D : MonoBehaviour {

	public LvlEnvSC lvlManager;
	bool entered;
	bool moving;
	Transform PlayerTr;
	float tmr;
	Vector3 initPos,fnlPos;

	void OnTriggerEnter(Collider other)
	{
		if(other.tag=="Player"&&!entered)
		{
			lvlManager.manager.TonxtLvlFx.Play();
                lvlManager.manager.MainBtns.SetActive(false);
                 PlayerTr=lvlManager.manager.Player;
                 initPos=PlayerTr.position;
                 fnlPos=this.transform.position;
		     
		     // entered is never reset, so the exit fires only once.
		     entered=true;
		     moving=true;
		}
	}

	bool released;
	void Update()
	{
		if(moving)
		{
			tmr+=Time.deltaTime*4;
			if(tmr<=1)
			PlayerTr.position=Vector3.Lerp(initPos,fnlPos,tmr);
			if(tmr>=1&!released)
			{
				released=true;
				lvlManager.manager.ContrBtnSC.OnMouseUp();
			}

			if(released&tmr>5)
			{
			moving=false;
			lvlManager.manager.ToNextLvl(this.transform);
			}
		}
	}
}

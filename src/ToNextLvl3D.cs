using UnityEngine;

public class ToNextLvl3D : MonoBehaviour {

	public LvlEnvSC lvlManager;
	bool lock1;
	bool lock2;
	Transform PlayerTr;
	float tmr;
	Vector3 initPos,fnlPos;

	void OnTriggerEnter(Collider other)
	{
		if(other.tag=="Player"&&!lock1)
		{
			lvlManager.manager.TonxtLvlFx.Play();
                lvlManager.manager.MainBtns.SetActive(false);
                 PlayerTr=lvlManager.manager.Player;
                 initPos=PlayerTr.position;
                 fnlPos=this.transform.position;
		     
		     // lock1 is never reset, so the exit fires only once.
		     lock1=true;
		     lock2=true;
		}
	}

	bool lock11;
	void Update()
	{
		if(lock2)
		{
			// At 4 per second the runner reaches the exit after 0.25 s. Controls are released at
			// tmr 1, and the next level loads once tmr passes 5, about 1.25 s in.
			tmr+=Time.deltaTime*4;
			if(tmr<=1)
			PlayerTr.position=Vector3.Lerp(initPos,fnlPos,tmr);
			if(tmr>=1&!lock11)
			{
				lock11=true;
				lvlManager.manager.ContrBtnSC.OnMouseUp();
			}

			if(lock11&tmr>5)
			{
			lock2=false;
			lvlManager.manager.ToNextLvl(this.transform);
			}
		}
	}
}

/*
 * Rotates the player 90 degrees about y over several physics steps once Turning is called. Turning
 * does nothing if Player1 reports GameOver, a turn is already running, or left.TurningRight is
 * set.
 */
using UnityEngine;

public class Right : MonoBehaviour {

	public bool TurningRight;
	public float interv2 = 360;
	public int direction = -1;

	public GameObject player; 
	public float interv; 
	public bool lock1;
	public bool doneTurning;
	public Vector3 initRot;
	public float timer;
	public Left left;
	// Use this for initialization
	void Start () {
		initRot = player.transform.localEulerAngles;
	}
	public void Turning(){
		if (!player.GetComponent<Player1> ().GameOver && doneTurning == false && left.TurningRight == false) {
			// A heading near 360 is treated as 0, so that the +84 end test below can still be
			// reached.
			if (player.transform.eulerAngles.y >= 359.5f && player.transform.eulerAngles.y <= 360.5) {
				initRot = new Vector3 (initRot.x, 0, initRot.z);
				doneTurning = true;
			} else {
				initRot = player.transform.localEulerAngles;
			}
			TurningRight = true;
			lock1 = false;
			doneTurning = true;
		}
	}
	void FixedUpdate(){
		if (TurningRight) {
			timer += Time.deltaTime;
			// A Lerp with t of 1 returns its end value, so each step adds 5 degrees to y.
			player.transform.eulerAngles = Vector3.Lerp(initRot, new Vector3(player.transform.localEulerAngles.x,player.transform.localEulerAngles.y+5,player.transform.localEulerAngles.z), 1);
			
			// Starting from 0, the 17th step reaches 85, which passes 84, and the heading is then
			// snapped to exactly 90.
			if (player.transform.localEulerAngles.y >= initRot.y +84 ){
				player.transform.eulerAngles = new Vector3(player.transform.localEulerAngles.x,initRot.y +90,player.transform.localEulerAngles.z);
				timer = 0;
				doneTurning = false;
				TurningRight = false;
			}
		}
	}
}

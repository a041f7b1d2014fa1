/*
 * Each frame while manager.TouchScreen is set, touches are cast as rays from cam1 and hits on
 * objects named "Walk", "Right" and "Left" start or stop walking on walk and set the TurningRight
 * flags of right and left. The firstWalk, firstRight and firstLeft flags record what the first
 * finger started, so each finger's release undoes only its own controls, and having no touch at
 * all resets every control.
 */
using UnityEngine;

public class Touchevent : MonoBehaviour {
	
	public RaycastHit hit, hit2;
	public Ray ray, ray2;
	public bool touch;
	public Manager manager;
	private bool Lock3;
	public Walk walk;
	public Right right;
	public Left left;
	public Camera cam1;
	
	public GameObject Test, textdebug;
	private bool firstWalk;
	private bool firstRight;
	private bool firstLeft;

	void Start () 
	{
	
	}
	
	void Update () 
	{
		bool a = true;
		if (manager.TouchScreen)
		{
			if (Input.touchCount == 1)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					ray = cam1.ScreenPointToRay(Input.GetTouch(0).position);
					// 1 << 8 makes the ray see layer 8 alone, and 20 is its maximum length; each
					// of the three checks casts the same ray again and picks its action by the hit
					// object's name.
					if ((Physics.Raycast(ray, out hit, 20, 1 << 8) == a) && (hit.transform.gameObject.name == "Walk"))
					{
						walk.TouchWalk(); // вызов процедуры ходьбы
						firstWalk = true;
					}
					if ((Physics.Raycast(ray, out hit, 20, 1 << 8) == a) && (hit.transform.gameObject.name == "Right"))
					{
						right.TurningRight = true; // поворот Chicken'а 
						firstRight = true;
					}
					if ((Physics.Raycast(ray, out hit, 20, 1 << 8) == a) && (hit.transform.gameObject.name == "Left"))
					{
						left.TurningRight = true; // поворот Chicken'а 
						firstLeft = true;
					}
				}
			}
			
			// The release check reads touch index 0 whatever the touch count, so it undoes only
			// the controls flagged as started by that first finger.
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					if (firstWalk == true)
					{
						walk.TouchNoWalk(); // остановка 
					}
					if (firstRight == true)
					{
						right.TurningRight = false;
					}
					if (firstLeft == true)
					{
						left.TurningRight = false;
					}
					// Resetting all three flags here means a later second-finger release no longer
					// spares any control.
					firstWalk = firstRight = firstLeft = false;
				}
			}
			
			if (Input.touchCount > 1)
			{
				if (Physics.Raycast(ray2, out hit2, 20, 1 << 8))
				{
					textdebug.GetComponent<TextMesh>().text = "hit" + Input.GetTouch(1).phase;
				}
				// Unlike the first finger, the second is cast every frame while it is down, not
				// only when it begins, so its control is reapplied each frame.
				ray2 = cam1.ScreenPointToRay(Input.GetTouch(1).position);
				if ((Physics.Raycast(ray2, out hit2, 20, 1 << 8) == a) && (hit2.transform.gameObject.name == "Walk"))
				{
					walk.TouchWalk();
				}
				if ((Physics.Raycast(ray2, out hit2, 20, 1 << 8) == a) && (hit2.transform.gameObject.name == "Right"))
				{
					// Setting one turn flag clears the other, so the second finger can never leave
					// both turn directions active.
					right.TurningRight = true; // поворот Chicken'а 
					left.TurningRight = false;
				}
				if ((Physics.Raycast(ray2, out hit2, 20, 1 << 8) == a) && (hit2.transform.gameObject.name == "Left"))
				{
					left.TurningRight = true; // поворот Chicken'а 
					right.TurningRight = false;
				}
			}
			
			if (Input.touchCount > 1)
			{
				// Lifting the second finger stops what it started, and keeps what the first finger holds.
				if (Input.GetTouch(1).phase == TouchPhase.Ended)
				{
					textdebug.GetComponent<TextMesh>().text = "Don";
					if (!firstWalk) walk.TouchNoWalk();
					if (!firstRight) right.TurningRight = false;
					if (!firstLeft) left.TurningRight = false;
				}
			}
			
			// With no fingers down every control is forced off, which catches any release the
			// checks above did not handle.
			if (Input.touchCount == 0)
			{
				walk.TouchNoWalk(); // остановка 
				right.TurningRight = false;
				left.TurningRight = false;
			}
		}
	}
}

/*
 * Walking moves the player forward in FixedUpdate; it is set by mouse clicks on this object or by
 * TouchWalk and TouchNoWalk, which also send the down or up message to target and target2.
 */
using UnityEngine;

public class Walk : MonoBehaviour {
	
    public GameObject target;
	public Manager manager;
	public GameObject target2;
	public bool Walking;
	public GameObject player;
	public GameObject Chicken;
    public string downMessage = "OnClickDown";
    public string upMessage = "OnClickUp";
    
	public float speed = 0.05f;

    private void OnMouseDown()
	{
		print(1);
        // this object was clicked - do something
        if (target && downMessage.Length > 0)
            target.SendMessage(downMessage, SendMessageOptions.DontRequireReceiver);
		
		Walking = true;

	}
	
	private void OnMouseUp()
	{
        // this object was clicked - do something
        if (target && upMessage.Length > 0)
            target.SendMessage(upMessage, SendMessageOptions.DontRequireReceiver);
		
		Walking = false;
	}
	
	public void TouchWalk()
	{
		
		// A finished game blocks starting to walk, but TouchNoWalk has no such check, so stopping
		// always works.
		if (!player.GetComponent<Player1>().GameOver)
		{
	        if (target && downMessage.Length > 0)
			{
	            target.SendMessage(downMessage, SendMessageOptions.DontRequireReceiver);
				target2.SendMessage(downMessage, SendMessageOptions.DontRequireReceiver);
			}
	
			Walking = true;	
		}
	}
	
	public void TouchNoWalk()
	{
	    if (target && upMessage.Length > 0)
		{
	        target.SendMessage(upMessage, SendMessageOptions.DontRequireReceiver);
			target2.SendMessage(upMessage, SendMessageOptions.DontRequireReceiver);
		}
		
		Walking = false;
	}

	private void FixedUpdate()
	{
		if ((Walking == true) && (!player.GetComponent<Player1>().GameOver))
		{
			// The step follows the player's yaw: at 90 degrees, sin is 1 and cos is 0, so x grows
			// by speed (0.05) per fixed step and z stays the same.
			player.transform.position = new Vector3( player.transform.position.x + speed * Mathf.Sin (Mathf.Deg2Rad * player.transform.rotation.eulerAngles.y), player.transform.position.y, player.transform.position.z + speed * Mathf.Cos (Mathf.Deg2Rad * player.transform.eulerAngles.y));
         }
	}
}

using UnityEngine;

public class Scroll : MonoBehaviour {
	
	public float speed;
	private Player1 player;
	
	// Use this for initialization
	void Start () 
	{
		player = GameObject.Find("Player").GetComponent<Player1>() as Player1;
	}
	
	// Update is called once per frame
	void Update () 
	{
		float num = player.pos * speed;
		if (player.pos < 0)
		{
			num = num + 32;	
		}
		num = num - (((int)(num / 32)) * 32);
		Vector3 pos = transform.position;
		transform.position = new Vector3( num * -1, pos.y, pos.z);
	}
}

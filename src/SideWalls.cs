using UnityEngine;

public class SideWalls : MonoBehaviour {

	public Manager manager;
	public bool lock1;
	// Use this for initialization
	void Start () {
		// Only visible walls are counted and added to the manager's cleanup list.
		if(renderer.enabled == true){
			manager.WallCounter += 1;	
			manager.WallsCleanup.Add (gameObject);					
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Builds a 25 by 20 grid of wall cubes and carves a maze into it by hiding cubes one at a time,
 * starting from the cell at (60,50). Standing cubes live in CubesList and carved ones move to
 * RemovedCubesList. checkCubesAroundLastOne looks for a standing cube beside a carved one whose
 * own surroundings are all still standing, and records a direction code for it. RandomRemoval
 * turns a code into a position and Remove1 carves it. The steps pass their data through shared
 * fields (PrevPos, PosToBeRemoved, availDirections and the side flags) rather than parameters, so
 * PosToBeRemoved must be set before Remove1 runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Manager2 : MonoBehaviour {


	public GameObject wallsPrefab;
	public GameObject mazeParents;
	/// <summary>
	/// Cubes still standing; this list shrinks with each carve.
	/// </summary>
	public List<GameObject> CubesList;
	/// <summary>
	/// Carved cubes, whose renderers are hidden but which stay in the scene.
	/// </summary>
	public List<GameObject> RemovedCubesList;
	/// <summary>
	/// Every cube created; no code here removes from it.
	/// </summary>
	public List<GameObject> CubesList2;
	public int RandomNumber1;
	/// <summary>
	/// Carved cell from which the direction offsets are measured.
	/// </summary>
	public Vector3 PrevPos;
	public Vector3 PosToBeRemoved;
	public bool CubeExistcheck;
	public bool UpAvail,DownAvail,RightAvail,LeftAvail;
	/// <summary>
	/// Direction codes: 1 is +y, 2 is -y, 3 is +x and 4 is -x.
	/// </summary>
	public List<int> availDirections;
	/// <summary>
	/// Each flag is set when a standing cube occupies that neighbour of the candidate cube on its
	/// side of the carved cell.
	/// </summary>
	public bool UpU,UpR,UpL,UpRR,UpLL,upSum;
	public bool RightU,RightD,RightR,RightUR,RightDR,RightSum;
	public bool LeftU,LeftD,LeftL,LeftUL,LeftDL,LeftSum;
	public bool DownD,DownR,DownL,DownDR,DownDL,DownSum;
	void Start () {
		PrevPos = new Vector3 (60, 50, 0);
		CubesList = new List<GameObject>();
		CubesList2 = new List<GameObject>();
		availDirections = new List<int> ();
		RemovedCubesList = new List<GameObject>();
		// Each outer pass adds the y=50 cube and then 19 more for y 51 to 69, giving 20 cubes per
		// column and 500 in all. The list is column-major, so (60,50) sits at index 10*20 = 200.
		for (int i =0; i <25; i++) {
			GameObject go = Instantiate (wallsPrefab);
			go.transform.position = new Vector3 (50 + i, 50, 0);
			go.transform.parent = mazeParents.transform;
			CubesList.Add(go);
			CubesList2.Add(go);
			for(int j = 1; j<20; j++){
				GameObject go1 = Instantiate (wallsPrefab);
				go1.transform.position = new Vector3 (50 + i, 50+j, 0);
				go1.transform.parent = mazeParents.transform;
				CubesList.Add(go1);
				CubesList2.Add(go1);
			}
		}


		// Grid positions are unique, so at most one cube matches the start cell.
		for (int i =0; i <CubesList.Count; i++) {
			if(CubesList[i].transform.position ==PrevPos){
				CubesList [i].GetComponent<Renderer>().enabled = false;
				RemovedCubesList.Add(CubesList[i]);
				CubesList.Remove(CubesList[i]);
			}
		}
		// The body runs a single time, and all the carving happens inside that one call.
		for (int i=0; i<1; i++) {			
			checkCubesAroundLastOne();
			if(availDirections.Count==0){
				print ("End Of Line");
				break;
			}
		}
	}
	/// <summary>
	/// Picks uniformly among the entries, so a code stored several times is proportionally more
	/// likely; an empty list carves nothing.
	/// </summary>
	public void RandomRemoval(){
		if (availDirections.Count != 0) {
			// The int overload of Random.Range excludes its upper bound, so the index stays within
			// 0 to Count-1.
			RandomNumber1 = availDirections [Random.Range (0, availDirections.Count)];
			if (RandomNumber1 == 1) {
				PosToBeRemoved = new Vector3 (PrevPos.x, PrevPos.y + 1, 0);
				Remove1 ();
			}
			if (RandomNumber1 == 2) {
				PosToBeRemoved = new Vector3 (PrevPos.x, PrevPos.y - 1, 0);
				Remove1 ();
			}
			if (RandomNumber1 == 3) {
				PosToBeRemoved = new Vector3 (PrevPos.x + 1, PrevPos.y, 0);
				Remove1 ();
			}
			if (RandomNumber1 == 4) {
				PosToBeRemoved = new Vector3 (PrevPos.x - 1, PrevPos.y, 0);
				Remove1 ();
			}
		}		
	}	
	public bool checkEndofLine(bool up , bool down, bool right, bool left){		
		for (int i = 0; i < CubesList.Count; i++) {
			if (CubesList [i].transform.position == new Vector3 (PrevPos.x, PrevPos.y + 2, 0)) {
				up = true;
			} else if (CubesList [i].transform.position == new Vector3 (PrevPos.x, PrevPos.y - 2, 0)) {
				down = true;
			}  else if (CubesList [i].transform.position == new Vector3 (PrevPos.x + 2, PrevPos.y, 0)) {
				right = true;
			}  else if (CubesList [i].transform.position == new Vector3 (PrevPos.x - 2, PrevPos.y, 0)) {
				left = true;
			} 
		} return false;
	}
	/// <summary>
	/// For each standing cube next to a carved cube, checks the cubes beyond it. A direction
	/// qualifies when its flags match. Flags and directions are cleared for each cube and carved
	/// cube pair, so each carve uses only what was found for that pair.
	/// </summary>
	public void checkCubesAroundLastOne(){
		// Each side's test compares all five flags to this value, so a side qualifies only when
		// every one of them is true.
		bool ou = true;
		UpAvail = false;
		DownAvail = false;
		RightAvail = false;
		LeftAvail= false;
		// Pairs every standing cube with every carved cube. Every carve removes one standing cube,
		// so the scan ends once no standing cube beside a carved cell qualifies.
		for (int i =0; i < CubesList.Count; i++) {
			for(int j=0; j<RemovedCubesList.Count;j++){
				availDirections.Clear ();
				// Reset every flag and the direction list before each pair.
				UpR = false; UpL= false; UpU = false; RightU= false; RightD= false; RightR= false; RightSum= false; LeftU = false; LeftD = false; LeftL =false; LeftSum = false; DownD = false; DownR=false;
				DownL = false; DownSum =false; UpRR= false; UpLL = false; RightUR = false; RightDR= false; LeftUL = false; LeftDL= false; DownDR = false; DownDL= false;
				// RandomRemoval measures its offsets from this carved cube, so a chosen code
				// points back at CubesList[i].
				PrevPos = RemovedCubesList[j].transform.position;
				// The candidate sits directly above carved cube j. The else-if chain lets a pair
				// match only one side.
				if (CubesList [i].transform.position == new Vector3 (RemovedCubesList[j].transform.position.x, RemovedCubesList[j].transform.position.y + 1,0)) {
					// Checks the candidate's left and right cells, the cell above it, and its two
					// upper diagonals. The two-argument Vector3 leaves z at 0, which matches the
					// grid. On the grid edge some of these cells hold no cube, so that flag stays
					// false and the edge cube is never chosen.
					for(int k = 0;k<CubesList.Count;k++){
						if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x+1,CubesList[i].transform.position.y)){
							UpR=true;
						}
						else if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x-1,CubesList[i].transform.position.y)){
							UpL=true;
						}
						else if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x,CubesList[i].transform.position.y+1)){
							UpU=true;
						}
						else if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x+1,CubesList[i].transform.position.y+1)){
							UpRR=true;
						}
						else if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x-1,CubesList[i].transform.position.y+1)){
							UpLL=true;
						}


						// The test runs on every k, so once the last flag turns true, code 1 is
						// added again on each later k. The list then holds many copies of a single
						// code.
						if(UpR==ou&&UpL==ou&&UpU==ou&&UpRR==ou&&UpLL==ou){
							upSum = true;
							availDirections.Add(1);
						}
					}
				}
				
				else if (CubesList [i].transform.position == new Vector3 (RemovedCubesList[j].transform.position.x, RemovedCubesList[j].transform.position.y - 1,0)) {
					for(int k = 0;k<CubesList.Count;k++){
						if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x+1,CubesList[i].transform.position.y)){
							DownR=true;
						}
						else if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x-1,CubesList[i].transform.position.y)){
							DownL=true;
						}
						else if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x,CubesList[i].transform.position.y-1)){
							DownD=true;
						}
						else if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x+1,CubesList[i].transform.position.y-1)){
							DownDR=true;
						}
						else if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x-1,CubesList[i].transform.position.y-1)){
							DownDL=true;
						}
						
						
						if(DownR==ou&&DownL==ou&&DownD==ou&&DownDR==ou&&DownDL==ou){
							DownSum = true;						
							availDirections.Add(2);
						}
					}
				}
				else if (CubesList [i].transform.position == new Vector3 (RemovedCubesList[j].transform.position.x+1, RemovedCubesList[j].transform.position.y,0)) {
					for(int k = 0;k<CubesList.Count;k++){
						if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x+1,CubesList[i].transform.position.y)){
							RightR=true;
						}
						else if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x,CubesList[i].transform.position.y+1)){
							RightU=true;
						}
						else if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x,CubesList[i].transform.position.y-1)){
							RightD=true;
						}
						else if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x+1,CubesList[i].transform.position.y+1)){
							RightUR=true;
						}
						else if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x+1,CubesList[i].transform.position.y-1)){
							RightDR=true;
						}
						
						if(RightR==ou&&RightD==ou&&RightU==ou&&RightUR==ou&&RightDR==ou){
							RightSum = true;
							availDirections.Add(3);
						}
					}
				}
				else if (CubesList [i].transform.position == new Vector3 (RemovedCubesList[j].transform.position.x - 1, RemovedCubesList[j].transform.position.y,0)) {
					for(int k = 0;k<CubesList.Count;k++){
						if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x-1,CubesList[i].transform.position.y)){
							LeftL=true;
						}
						else if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x,CubesList[i].transform.position.y+1)){
							LeftU=true;
						}
						else if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x,CubesList[i].transform.position.y-1)){
							LeftD=true;
						}
						else if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x-1,CubesList[i].transform.position.y+1)){
							LeftUL=true;
						}
						else if(CubesList[k].transform.position == new Vector3 (CubesList[i].transform.position.x-1,CubesList[i].transform.position.y-1)){							
							LeftDL=true;
						}
						
						if(LeftL==ou&&LeftD==ou&&LeftU==ou&&LeftUL==ou&&LeftDL==ou){
							LeftSum = true;
							availDirections.Add(4);
						}
					}
				}
				// Carves after every cube/carved-cube pair using the directions found for it. A carve
				// removes CubesList[i], so the scan goes on with the cube that takes index i.
				RandomRemoval();
				// Breaking ends the pass over RemovedCubesList for this index, and j restarts at 0
				// against the list that now holds the new carved cube.
				if(availDirections.Count != 0){ i--; break; }
			}			
		}			
	}

	/// <summary>
	/// Sets CubeExistcheck according to whether any carved cube sits at PosToBeRemoved. If
	/// RemovedCubesList is empty the flag keeps its previous value.
	/// </summary>
	public void CheckifCubehasBeenRemoved(){
		for (int i = 0; i < RemovedCubesList.Count; i++) {
			if(RemovedCubesList[i].transform.position == PosToBeRemoved){
				CubeExistcheck = true;
				break;
			}
			else CubeExistcheck = false;
		}
	}
	/// <summary>
	/// Hides the cube at PosToBeRemoved and moves it to RemovedCubesList. PrevPos then moves to
	/// that cell even when no cube was found there.
	/// </summary>
	public void Remove1(){	
		for (int i =0; i < CubesList.Count; i++) {

			if(CubesList[i].transform.position ==  PosToBeRemoved){
				CubesList [i].GetComponent<Renderer>().enabled = false;
				RemovedCubesList.Add(CubesList[i]);
				CubesList.Remove(CubesList[i]);
			}
		}
		PrevPos = PosToBeRemoved;
	}
	void Update () {}

}

/*
 * Builds a grid of cube cells and, inside Start, carves a maze through it with a randomized
 * depth-first walk; it then marks the path from the start cell to the top edge and opens an exit.
 * Start calls CheckingSurroundings to list the uncarved neighbours of the current cell and Remove1
 * to carve the one it picks. The two share the current cell in LastemptiedSpace, the previous cell
 * in BeforeLastemptiedSpace, and the lists of carved cells. At a dead end, the walk first pops
 * RemovedCubesList like a stack; once Remove1 has reached the second-highest row, it instead scans
 * RemovedCubesList2 from its oldest entry. When no carved cell has an open neighbour, ExitePoint
 * and ShowSolution run, and a later Update merges overlapping walls once through Cleanup2.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI; 

public class Manager : MonoBehaviour {

	public bool TouchScreen;

    /// <summary>
    /// Update only checks that this list is non-empty before it runs Cleanup2; wallsCleanup also
    /// works on it.
    /// </summary>
    public List<GameObject> WallsCleanup;

    /// <summary>
    /// Columns by rows. Cubes are stored column by column, so column c, row r sits at index c *
    /// Grid.y + r; with 20 x 20, column 3 row 8 is index 68.
    /// </summary>
    public Vector2 Grid = new Vector2(20,20);
	/// <summary>
	/// Must equal a generated cube position exactly, or no start cell is opened; the default is the
	/// first cube, at column 0 row 0.
	/// </summary>
	public Vector3 startingPos = new Vector3 (50, 50, 0);

	public GameObject wallsPrefab;

    public GameObject mazeParents;

	/// <summary>
	/// Every grid cube in creation order, indexed by the column-major formula; nothing removes from
	/// it.
	/// </summary>
	public List<GameObject> CubesList;
    /// <summary>
    /// Stack of carved cells from the start cell to the current one; dead ends pop it from the end
    /// until the solution is found.
    /// </summary>
    public List<GameObject> RemovedCubesList;
	/// <summary>
	/// Same cubes in the same order as CubesList; Cleanup2 takes its count as the loop bound.
	/// </summary>
	public List<GameObject> CubesList2;
    public Vector3 finalGridPos;
	/// <summary>
	/// Every cell Remove1 carved, in carve order, and never shortened; once the solution is found,
	/// dead ends scan it from the front.
	/// </summary>
	public List<GameObject> RemovedCubesList2;

    /// <summary>
    /// Cells from the first one above the start up to the first carved cell in row Grid.y - 2. It
    /// grows and shrinks with RemovedCubesList until that cell is reached, then stays fixed.
    /// </summary>
    public List<GameObject> MazeSolution;

	public Vector3 LastemptiedSpace;
	/// <summary>
	/// CheckingSurroundings never offers this cell as a direction.
	/// </summary>
	public Vector3 BeforeLastemptiedSpace;
	/// <summary>
	/// Direction codes for the current cell: 1 up, 2 right, 3 left, 4 down.
	/// </summary>
	public List<int> availDirections;
	public int RandomNumber1;

	public Vector3 PosToBeRemoved;

	public bool EndOfGeneration = false;

	public GameObject textdebug;

	public Transform diverObject;

    public GameObject LastRemovedObj;
    public Transform lasrtRemovedT;
    /// <summary>
    /// Cell a dead end resumed from. The next carve opens its wall toward the new cell, because
    /// LastRemovedObj then still points at the dead-end cell.
    /// </summary>
    public Transform lasrtRemovedT2;
    public Transform lasrtRemovedT3;

    public int loopC;

    public bool lock1;

    public int WallCounter;
	public List<GameObject> MainCube;

    public GameObject ExitPointer;
    public Vector3 exitPointerPos;

	/// <summary>
	/// Name of the wall child on the newly carved cell that faces the cell it was carved from.
	/// </summary>
	public string Divider = "D";

    public bool solutionFound;
	public int DeadEndResetPlan;

    private bool LockAfterSolution;
    /// <summary>
    /// Index of the top-row cube directly above the path's last cell, because index + 1 is one row
    /// up in the same column.
    /// </summary>
    public int CubeBeforeExitListi;
    public int DeadEndRemoveList;

    public GameObject TrackGem;

	public GameObject SolutionCubesParent;

	public List<GameObject> GreenSolutionCubes;


	void Start () {

		// Generates the Grid of "Cubes" 
		for(int i = 0; i<Grid.x; i++){
			GameObject wallsClone = Instantiate(wallsPrefab) as GameObject;
			wallsClone.transform.position = new Vector3(50+i, 50,0);
            wallsClone.transform.parent = mazeParents.transform;
			
			CubesList.Add(wallsClone);
			CubesList2.Add(wallsClone);


            // j starts at 1 because the row-0 cube of this column was made just above, so each
            // column adds Grid.y cubes.
            for(int j = 1; j<Grid.y; j++){

			    GameObject wallsClone1 = Instantiate(wallsPrefab) as GameObject;

			    wallsClone1.transform.position = new Vector3(50+i, 50+j,0);
                wallsClone1.transform.parent = mazeParents.transform;

				CubesList.Add(wallsClone1);
				CubesList2.Add(wallsClone1);
			}
		}
			

		// Turns off the starting position.
		for(int i = 0; i < CubesList.Count; i++){
			// Exact vector comparison works because cube positions are whole numbers.
			if (CubesList[i].transform.position == startingPos){
				RemovedCubesList.Add( CubesList [i]);
				CubesList[i].renderer.enabled = false;
				CubesList[i].collider.enabled = false;
				CubesList[i].transform.FindChild("D").renderer.enabled = false;
				CubesList[i].transform.FindChild("D").collider.enabled = false;
				LastemptiedSpace = CubesList[i].transform.position;
                LastRemovedObj = CubesList[i];
			}
		}


		// runs x times to make the wall cuts
		for(int xx = 0; xx < 3000; xx++ ){
			
			CheckingSurroundings();


			if(availDirections.Count == 0){

                if(solutionFound == true){
                    DeadEndRemoveList = RemovedCubesList2.Count;
                }
                else if(solutionFound != true){
                     DeadEndRemoveList = RemovedCubesList.Count;
                }

                for(int i =0; i < DeadEndRemoveList;i++){

                    // With the solution found, the scan walks RemovedCubesList2 from its oldest
                    // cell and resumes from the first one that still has an uncarved neighbour.
                    if(solutionFound == true){
                        
						DeadEndResetPlan = i;

                        LastemptiedSpace = RemovedCubesList2[DeadEndResetPlan].transform.position;
						CheckingSurroundings();
						if(availDirections.Count > 0){
                            lasrtRemovedT2 = RemovedCubesList2[DeadEndResetPlan].transform;

							break;	
						}
						// Reaching the last entry with no resume cell means no carved cell has an
						// uncarved neighbour, so generation ends here.
						if(i == RemovedCubesList2.Count-1){

							EndOfGeneration = true;
                            ExitePoint();
                            this.ShowSolution();

                            transform.Rotate(new Vector3(90, 0, 0));
                            // finalGridPos is not assigned in this class, so it keeps the value
                            // set on the component.
                            transform.position = new Vector3(finalGridPos.x, finalGridPos.y+0.5f, finalGridPos.z);

                            print("End Of Maze");
							this.textdebug.GetComponent< TextMesh >().text = "End Of Maze";
						}
                    }
                    else if(solutionFound != true){
                        // Before the solution is found, each pass tests the top of the stack; if
                        // it is also a dead end, it is popped together with the last path cell, so
                        // the path keeps only cells leading to the current one.
                        DeadEndResetPlan = RemovedCubesList.Count-1;

                        LastemptiedSpace = RemovedCubesList[DeadEndResetPlan].transform.position;
						CheckingSurroundings();
						if(availDirections.Count > 0){
                            lasrtRemovedT2 = RemovedCubesList[DeadEndResetPlan].transform;

							break;	
						}
						else if(availDirections.Count == 0){
							RemovedCubesList.Remove(RemovedCubesList[DeadEndResetPlan]);
							if(solutionFound != true){
								MazeSolution.Remove(MazeSolution[MazeSolution.Count-1]);
							}
						}
						if(i == DeadEndRemoveList-1){

							EndOfGeneration = true;
                            ExitePoint();
                            this.ShowSolution();

                            transform.Rotate(new Vector3(90, 0, 0));
                            transform.position = new Vector3(finalGridPos.x, finalGridPos.y+0.5f, finalGridPos.z);

                            print("End Of Maze");
							this.textdebug.GetComponent< TextMesh >().text = "End Of Maze";
						}
                    }
				}

				if(EndOfGeneration){


					break;
				}


			}
				

			// The dead-end branch leaves availDirections filled for the resume cell, so this block
			// carves from it in the same pass.
			if(availDirections.Count > 0){

				RandomNumber1 = availDirections [Random.Range (0, availDirections.Count)];

				// From the start cell at column 0, row 0, only this direction passes
				// CheckingSurroundings, so the first carve always goes up to row 1.
				if (RandomNumber1 == 1) {
                    
					PosToBeRemoved = new Vector3 (LastemptiedSpace.x, LastemptiedSpace.y + 1, 0);

					Divider = "D";

                    if(lasrtRemovedT2 != null){
                        lasrtRemovedT3 = lasrtRemovedT2.transform.FindChild("U");
                        lasrtRemovedT3.renderer.enabled = !true;
                        lasrtRemovedT3.collider.enabled = !true;
					}
					
					lasrtRemovedT = LastRemovedObj.transform.FindChild("U");

                    // This matches only when no backtrack happened, since LastRemovedObj is then
                    // the cell directly below the target; after a backtrack, the resume cell's
                    // wall was opened through lasrtRemovedT2 instead.
                    if(PosToBeRemoved.y == LastRemovedObj.transform.position.y + 1 && PosToBeRemoved.x == LastRemovedObj.transform.position.x){
					    lasrtRemovedT.renderer.enabled = !true;
					    lasrtRemovedT.collider.enabled = !true;
                    }
					
					this.Remove1 ();
				} else if (RandomNumber1 == 2) {
                    
					PosToBeRemoved = new Vector3 (LastemptiedSpace.x + 1, LastemptiedSpace.y, 0);
                    
					Divider = "L";

                    if(lasrtRemovedT2 != null){
                        lasrtRemovedT3 = lasrtRemovedT2.transform.FindChild("R");
                        lasrtRemovedT3.renderer.enabled = !true;
                        lasrtRemovedT3.collider.enabled = !true;
					}


					lasrtRemovedT = LastRemovedObj.transform.FindChild("R");

					if(PosToBeRemoved.x == LastRemovedObj.transform.position.x + 1 && PosToBeRemoved.y == LastRemovedObj.transform.position.y){
						lasrtRemovedT.renderer.enabled = !true;
						lasrtRemovedT.collider.enabled = !true;
					}
					
					this.Remove1 ();
				} else if (RandomNumber1 == 3) {

					PosToBeRemoved = new Vector3 (LastemptiedSpace.x - 1, LastemptiedSpace.y, 0);

					Divider = "R";

                    if(lasrtRemovedT2 != null){
                        lasrtRemovedT3 = lasrtRemovedT2.transform.FindChild("L");
                        lasrtRemovedT3.renderer.enabled = !true;
                        lasrtRemovedT3.collider.enabled = !true;
					}

					lasrtRemovedT = LastRemovedObj.transform.FindChild("L");

					if(PosToBeRemoved.x == LastRemovedObj.transform.position.x - 1 && PosToBeRemoved.y == LastRemovedObj.transform.position.y){
						lasrtRemovedT.renderer.enabled = !true;
						lasrtRemovedT.collider.enabled = !true;
					}

					this.Remove1 ();
				} else if (RandomNumber1 == 4) {
                    
					PosToBeRemoved = new Vector3 (LastemptiedSpace.x, LastemptiedSpace.y - 1, 0);

					Divider = "U";

                    if(lasrtRemovedT2 != null){
                        lasrtRemovedT3 = lasrtRemovedT2.transform.FindChild("D");
                        lasrtRemovedT3.renderer.enabled = !true;
                        lasrtRemovedT3.collider.enabled = !true;
					}

					lasrtRemovedT = LastRemovedObj.transform.FindChild("D");

					if(PosToBeRemoved.y == LastRemovedObj.transform.position.y - 1 && PosToBeRemoved.x == LastRemovedObj.transform.position.x){
						lasrtRemovedT.renderer.enabled = !true;
						lasrtRemovedT.collider.enabled = !true;
					}

					this.Remove1 ();
				}
				// The resume cell's side is opened once; later carves go on from the new cell.
				lasrtRemovedT2 = null;

			}

		}

	}

		

	/// <summary>
	/// Scans every cube for the one at PosToBeRemoved, hides its body and the wall named by
	/// Divider, and pushes it onto both carved lists. It then makes the target the current cell and
	/// the old current cell the previous one.
	/// </summary>
	public void Remove1(){

		for (int ii = 0; ii < CubesList.Count; ii++) {
			if (CubesList [ii].transform.position == PosToBeRemoved) {
				
				CubesList [ii].renderer.enabled = false;
				CubesList [ii].collider.enabled = false;


                LastRemovedObj = CubesList [ii];

				diverObject = CubesList [ii].transform.FindChild (Divider);

				diverObject.renderer.enabled = false;
				diverObject.collider.enabled = false;

                RemovedCubesList.Add(CubesList[ii]);
                RemovedCubesList2.Add(CubesList[ii]);

                // The label is the stack length, which falls on backtracking, so two cells can
                // carry the same number.
                CubesList[ii].GetComponentInChildren<TextMesh>().text =  "" + RemovedCubesList.Count;

                // Row Grid.y - 2 is the highest row CheckingSurroundings lets the walk enter, so
                // the first cell to reach it ends the recorded path; LockAfterSolution keeps later
                // cells in that row from moving the exit.
                if(CubesList[ii].transform.position.y == transform.position.y + (Grid.y-2) && !LockAfterSolution){
                    CubeBeforeExitListi = ii+1;
                    MazeSolution.Add(CubesList[ii]);
                    solutionFound = true;
                    LockAfterSolution = true;
                }

                // Until then, each carved cell is appended to the path, mirroring the push onto
                // RemovedCubesList.
                if(solutionFound != true){
                    MazeSolution.Add(CubesList[ii]);
                }
                
			}
		}
       
		// Runs after the scan, so the next CheckingSurroundings sees the new cell as current.
		BeforeLastemptiedSpace = LastemptiedSpace;
		LastemptiedSpace = PosToBeRemoved;
	}

	/// <summary>
	/// Turns the current cell's four neighbours into CubesList indices from its offset to this
	/// object's position, which lines up with the grid only while this object sits at the first
	/// cube's position. A neighbour counts when its body is still visible, meaning uncarved, and it
	/// is not the previous cell.
	/// </summary>
	public void CheckingSurroundings(){
        bool value = true;
		availDirections.Clear ();
		int Top = ((int)LastemptiedSpace.x - (int)transform.position.x) * (int)Grid.y + ((int)LastemptiedSpace.y+1 - (int)transform.position.y);
		int Bottom = ((int)LastemptiedSpace.x - (int)transform.position.x) * (int)Grid.y + ((int)LastemptiedSpace.y-1 - (int)transform.position.y);
		int Right = ((int)LastemptiedSpace.x+1 - (int)transform.position.x) * (int)Grid.y +((int)LastemptiedSpace.y - (int)transform.position.y);
		int Left = ((int)LastemptiedSpace.x-1 - (int)transform.position.x) * (int)Grid.y + ((int)LastemptiedSpace.y - (int)transform.position.y);
			
		// With 20 x 20, up needs row at most 17, right needs row at least 1 and column at most 17,
		// left needs column at least 2, and down needs row at least 2. Targets stay inside the
		// grid and never enter row 19, which is left for the exit.
		if (LastemptiedSpace.y <= transform.position.y + (Grid.y-3) && CubesList [Top].renderer.enabled == value && CubesList [Top].transform.position != BeforeLastemptiedSpace) {
				availDirections.Add (1);
		}
		if (LastemptiedSpace.y >= transform.position.y + 1 && LastemptiedSpace.x <= transform.position.x + (Grid.x-3) && CubesList [Right].renderer.enabled == value && CubesList [Right].transform.position != BeforeLastemptiedSpace) {
				availDirections.Add (2);
		}
		if (LastemptiedSpace.y >= transform.position.y + 1 && LastemptiedSpace.x >= transform.position.x + 2 && CubesList [Left].renderer.enabled == value && CubesList [Left].transform.position != BeforeLastemptiedSpace) {
				availDirections.Add (3);
		}
		if (LastemptiedSpace.y >= transform.position.y + 2 && CubesList [Bottom].renderer.enabled == value && CubesList [Bottom].transform.position != BeforeLastemptiedSpace) {
				availDirections.Add (4);
		} 
	}


	/// <summary>
	/// Where two adjacent cells each keep a visible wall at the same spot, hides one copy; it does
	/// the same for the matching S-prefixed children. Only renderers are turned off, so colliders
	/// stay.
	/// </summary>
	public void Cleanup2(){

        bool value = true;

		for(int i =0; i < CubesList2.Count; i++){

			int Top = i + 1;
			int Bottom = i -1;
			int Right = i + (int)Grid.y;
			int Left = i - (int)Grid.y;

            // At the top of a column, i + 1 wraps to the bottom of the next column; the position
            // comparison below filters that pair out.
            if(Top < CubesList2.Count){

                if(CubesList[Top].transform.FindChild("D").transform.position == CubesList[i].transform.FindChild("U").transform.position && CubesList[Top].transform.FindChild("D").renderer.enabled == value && CubesList[i].transform.FindChild("U").renderer.enabled == value){
					CubesList[Top].transform.FindChild("D").renderer.enabled = false;
				}
                
                if(CubesList[Top].transform.FindChild("D").transform.position == CubesList[i].transform.FindChild("U").transform.position){
					if(CubesList[Top].transform.FindChild("SDR").renderer.enabled == value && CubesList[i].transform.FindChild("SUR").renderer.enabled == value){
                        CubesList[Top].transform.FindChild("SDR").renderer.enabled = false;
					}
                    if(CubesList[Top].transform.FindChild("SDL").renderer.enabled == value && CubesList[i].transform.FindChild("SUL").renderer.enabled == value){
					    CubesList[Top].transform.FindChild("SDL").renderer.enabled = false;
					}
				}

			}

			if(Right < CubesList2.Count){

                if(CubesList[Right].transform.FindChild("L").transform.position == CubesList[i].transform.FindChild("R").transform.position && CubesList[Right].transform.FindChild("L").renderer.enabled == value && CubesList[i].transform.FindChild("R").renderer.enabled == value){
					CubesList[Right].transform.FindChild("L").renderer.enabled = false;
				}
					
				if(CubesList[Right].transform.FindChild("L").transform.position == CubesList[i].transform.FindChild("R").transform.position){
					if(CubesList[Right].transform.FindChild("SUL").renderer.enabled == value && CubesList[i].transform.FindChild("SUR").renderer.enabled == value){
						CubesList[i].transform.FindChild("SUR").renderer.enabled = false;
					}
					if(CubesList[Right].transform.FindChild("SDL").renderer.enabled == value && CubesList[i].transform.FindChild("SDR").renderer.enabled == value){
						CubesList[i].transform.FindChild("SDR").renderer.enabled = false;
					}
				}

			}



		}

	}

    /// <summary>
    /// Opens the top-row cube above the path's end: it hides the body, deactivates that cube's
    /// lower and upper walls and the upper wall of the cell below, then puts ExitPointer there at z
    /// = -1.
    /// </summary>
    private void ExitePoint(){
        CubesList[CubeBeforeExitListi].renderer.enabled = false;
		CubesList[CubeBeforeExitListi].collider.enabled = false;
		CubesList[CubeBeforeExitListi].transform.FindChild("D").gameObject.SetActive(false);
		CubesList[CubeBeforeExitListi].transform.FindChild("U").gameObject.SetActive(false);
		CubesList[CubeBeforeExitListi-1].transform.FindChild("U").gameObject.SetActive(false);

        ExitPointer.transform.position = new Vector3(CubesList[CubeBeforeExitListi].transform.position.x,CubesList[CubeBeforeExitListi].transform.position.y,-1);
        }

    /// <summary>
    /// For each pair of distinct entries at the same position, hides the renderer of the second and
    /// removes it from the list.
    /// </summary>
    private void wallsCleanup(){
        	for(int i =0; i < WallsCleanup.Count; i++){
				for(int cc =0; cc < WallsCleanup.Count; cc++){
					if(WallsCleanup[i].transform.position == WallsCleanup[cc].transform.position && WallsCleanup[i] != WallsCleanup[cc]){
							WallsCleanup[cc].renderer.enabled = false;
                            WallsCleanup.Remove(WallsCleanup[cc]);
						}
				}
			}
	}


	/// <summary>
	/// Places one TrackGem per path cell at z = 0.5 and reshapes it into a bar toward a neighbour:
	/// the first gem points to the next cell, every later gem back to the previous one.
	/// </summary>
	public void ShowSolution(){

		for(int i = 0; i <MazeSolution.Count; i++){


			GameObject TrackGemObj = Instantiate(TrackGem) as GameObject;

			
			GreenSolutionCubes.Add(TrackGemObj);

			TrackGemObj.transform.position = new Vector3(MazeSolution[i].transform.position.x, MazeSolution[i].transform.position.y, 0.5f);

			if(i == 0){
				if(MazeSolution[i + 1].transform.position.x == MazeSolution[i].transform.position.x - 1){
                    TrackGemObj.transform.localScale = new Vector3(1,0.4f, 0.1f);
                    TrackGemObj.transform.position = new Vector3(TrackGemObj.transform.position.x - 0.25f, TrackGemObj.transform.position.y, TrackGemObj.transform.position.z);
							
				}
                else if(MazeSolution[i + 1].transform.position.x == MazeSolution[i].transform.position.x + 1){
                    TrackGemObj.transform.localScale = new Vector3(1,0.4f, 0.1f);
                    TrackGemObj.transform.position = new Vector3(TrackGemObj.transform.position.x + 0.3f, TrackGemObj.transform.position.y, TrackGemObj.transform.position.z);;
				}
                else if(MazeSolution[i + 1].transform.position.y == MazeSolution[i].transform.position.y - 1){
                    TrackGemObj.transform.localScale = new Vector3(0.4f,1, 0.1f);
                    TrackGemObj.transform.position = new Vector3(TrackGemObj.transform.position.x, TrackGemObj.transform.position.y - 0.3f, TrackGemObj.transform.position.z);
							
				}
                else if(MazeSolution[i + 1].transform.position.y == MazeSolution[i].transform.position.y + 1){
                    TrackGemObj.transform.localScale = new Vector3(0.4f,1, 0.1f);
                    TrackGemObj.transform.position = new Vector3(TrackGemObj.transform.position.x, TrackGemObj.transform.position.y + 0.3f, TrackGemObj.transform.position.z);
				}
			}

			if(i > 0){
				// Previous cell one column to the left: the gem becomes 1 wide and 0.4 tall and
				// shifts 0.3 left, so it reaches toward that cell.
				if(MazeSolution[i - 1].transform.position.x == MazeSolution[i].transform.position.x - 1){
                    TrackGemObj.transform.localScale = new Vector3(1,0.4f, 0.1f);
                    TrackGemObj.transform.position = new Vector3(TrackGemObj.transform.position.x - 0.3f, TrackGemObj.transform.position.y, TrackGemObj.transform.position.z);
							
				}
				else if(MazeSolution[i - 1].transform.position.x == MazeSolution[i].transform.position.x + 1){
                    TrackGemObj.transform.localScale = new Vector3(1,0.4f, 0.1f);
                    TrackGemObj.transform.position = new Vector3(TrackGemObj.transform.position.x + 0.3f, TrackGemObj.transform.position.y, TrackGemObj.transform.position.z);
				}
				else if(MazeSolution[i - 1].transform.position.y == MazeSolution[i].transform.position.y - 1){
                    TrackGemObj.transform.localScale = new Vector3(0.4f,1, 0.1f);
                    TrackGemObj.transform.position = new Vector3(TrackGemObj.transform.position.x, TrackGemObj.transform.position.y - 0.3f, TrackGemObj.transform.position.z);
							
				}
				else if(MazeSolution[i - 1].transform.position.y == MazeSolution[i].transform.position.y + 1){
                    TrackGemObj.transform.localScale = new Vector3(0.4f,1, 0.1f);
                    TrackGemObj.transform.position = new Vector3(TrackGemObj.transform.position.x, TrackGemObj.transform.position.y + 0.3f, TrackGemObj.transform.position.z);
				}
			}
            TrackGemObj.transform.parent = SolutionCubesParent.transform;
		}
	}

    private void OnMouseDown() {
        
    }

    /// <summary>
    /// Runs Cleanup2 a single time after generation; lock1 keeps it from repeating every frame, and
    /// an empty WallsCleanup skips it.
    /// </summary>
    void Update(){
		bool value = true;
        if(EndOfGeneration == value && WallsCleanup.Count >0 && !lock1){

            Cleanup2();
            lock1 = value;
        }
    }

}

/*
 * Builds a Rows by Clmns grid of cell objects and carves a maze into it with a randomized
 * depth-first walk from the middle of row 0, hiding each wall pair it steps through. Cells are
 * indexed row * Clmns + column, with rows running up. The first time the walk reaches the top row,
 * the route so far becomes the solution and that cell's Up wall becomes the exit. Finished
 * branches kept in AllPaths let a key go at the end of the longest other branch, and in
 * multiplayer MazeRec mirrors each cell's walls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MazeGen : MonoBehaviour
{
    public bool Mz3d;
    public bool Thriller;
    public int Rows, Clmns;
    public Transform MazeP; public GameObject CellPref;
    int CrrntCllIdx;
    List<int> AvalbleClls;

    int NextRndCll;


    public Camera Cam;

    public List<Transform> AllCellsLi = new List<Transform>();


    public List<int> SolutionIndx = new List<int>(); List<int> OpenClls = new List<int>();


    public List<List<int>> AllPaths = new List<List<int>>();
    List<int> Path = new List<int>();
    int lastRowStindx;

    int Totclls; bool scanAllOpen; int CountR;
    public List<Vector4> MazeRec = new List<Vector4>();
    List<int> NoGoCll = new List<int>(); bool solutionFound;
    public PlayerSC playersc;
    int CenterCell; public bool KeyB; bool KeyL;
    bool SolKey; public int SolPathIndx;
    public Transform KeyPref, LockPref;
    public int KeypathIdx;
    public List<Color> MazeColors;
    public managerSC manger;
    bool Multipl; public int KeyCllIndx; public bool Botlvl;
    public Transform Entrance;
    int turnCount; int rescanCount;
    /// <summary>
    /// Runs before Start, so size and key choice are fixed before any cell is built; the Classic
    /// override must come before KeyOrnot, which reads Thriller.
    /// </summary>
    private void OnEnable()
    {
        if (manger.recMaze != null)
        {
            Multipl = true;
        }
        if (PlayerPrefs.GetInt("Classic")==1)
        {
            Thriller = false;
        }
        ChangeColor();
        KeyOrnot();
        if(!Botlvl)
        {
            Rows = PlayerPrefs.GetInt("Rw");
            Clmns = PlayerPrefs.GetInt("Cl");
        }
        if(Mz3d) { Rows = 18;Clmns = 20; }
    }
    /// <summary>
    /// On screens narrower than AngOfview, scales Rows by AngOfview / aspect and keeps one under
    /// the result: aspect 0.5 and 20 rows give ratio 1.171875, then 23, then Rows 22.
    /// </summary>
    void RowsBasedOnSCreenH()
    {
        float AngOfview = 0.5859375f;
        float aspRatio = Camera.main.aspect;
        float diff = aspRatio - AngOfview;
        float Tratio = 1;
        if (diff < 0) { Tratio = AngOfview / aspRatio;int Rws = (int)(Rows*Tratio);if(Rws>Rows) { Rows = Rws-1; } }
    }
    /// <summary>
    /// Tints every child sprite of CellPref before instantiation, so all cells share one random
    /// colour; 3D parts are left alone.
    /// </summary>
    void ChangeColor()
    {
        int partCount = CellPref.transform.childCount;
        Color mazeColor = MazeColors[Random.Range(0, MazeColors.Count - 1)];
        for (int i=0;i<partCount;i++)
        {
            if (!Mz3d)
            {
                CellPref.transform.GetChild(i).GetComponent<SpriteRenderer>().color = mazeColor;
            }
            
        }
    }
    private void Start()
    {
        // On key levels KeyL holds off SolKey until three branches are recorded, leaving
        // candidates for the key.
        if(!KeyB) { SolKey = true; }else { KeyL = true; }
        float CellSize = 3.5f;
        // The grid's centre lies one cell and 0.12 left of x 0 (at -3.62), where the scenes' start
        // points are laid out; cells are 3.5 units apart and rows run along z.
        float sTX = ((CellSize * (Clmns + 1) / 2) * -1)-0.12f;
        float Dpth = -9;
        // Cells are added row by row, so list position is row * Clmns + column; with 7 columns sTX
        // is -14.12 and column 6 lands at 6.88.
        for (int row = 0; row < Rows; row++)
        {

            for (int column = 0; column < Clmns; column++)
            {
                GameObject CellOj = Instantiate(CellPref, MazeP);
                CellOj.transform.localPosition = new Vector3(column * CellSize + sTX, Dpth, row * CellSize);
                AllCellsLi.Add(CellOj.transform);
                if (Multipl)
                {
                    MazeRec.Add(new Vector4(1,1,1,1));
                }
            }
        }
        // First index of the top row: 10 rows of 7 give 63.
        lastRowStindx = AllCellsLi.Count - Clmns;
        Totclls = Rows * Clmns;
        scanAllOpen = false;
        GenerateMaze();
        // GenerateMaze must run first; the player, key, hazards, multiplayer hand-off and camera
        // all use the finished grid.
        playersc.AfterMazeGen(AllCellsLi[CenterCell].GetComponent<CellSC>().CenterSP.transform.position);
        if (KeyB) { GetKeyPath(); }
        if(Thriller) { manger.ThrillerLvl(); }
        manger.MazeGenCompleted();
        manger.SetupCam(Clmns);
        if(!Botlvl)
        {manger.AdjustCamPos(AllCellsLi, Rows, Clmns,PlayerPrefs.GetInt("Diffc"));}
        else
        { manger.AdjustCamPos(AllCellsLi, Rows, Clmns, PlayerPrefs.GetInt("DiffcBt")); }
       

    }
    void KeyOrnot()
    {
        // Thriller levels always get a key; otherwise Range(0, 2) gives 0 or 1, a half chance.
        if(Thriller) { KeyB = true;return; }
        int Ran=Random.Range(0, 2);
        if(Ran==1) { KeyB = true; }
    }
    void GenerateMaze()
    {
        // The entrance is the middle column of row 0 (cell 3 for 7 columns), the first open cell
        // and the first path entry.
        CenterCell = Clmns / 2;
        OpenEntranceCll(AllCellsLi[CenterCell].GetComponent<CellSC>()); CrrntCllIdx = CenterCell;
        OpenClls.Add(CrrntCllIdx); Path.Add(CrrntCllIdx);
        AvalbleClls = new List<int>();
        RandomTurn();
    }
    void GetKeyPath()
    {
        // Takes the longest recorded path other than the solution, the earliest on ties, and puts
        // the key on its last cell, where that branch dead-ended: lengths 5, 12, 9 with
        // SolPathIndx 1 give KeypathIdx 2 and AllPaths[2][8].
        int BigPath = 0; KeypathIdx = 0;
        if (AllPaths.Count >= 2)
        {
            
            for (int j = 0; j < AllPaths.Count; j++)
            {
                if (j != SolPathIndx)
                {
                    
                    if (AllPaths[j].Count > BigPath)
                    {
                        BigPath = AllPaths[j].Count; KeypathIdx = j;

                    }
                }
            }
            KeyCllIndx= AllPaths[KeypathIdx][AllPaths[KeypathIdx].Count-1];
            CellSC keyCell = AllCellsLi[KeyCllIndx].GetComponent<CellSC>();
            KeyPref.position = keyCell.CenterSP.transform.position; keyCell.Key = true;
        }
    }
    void GetSolutionPath()
    {

        // Marks the route from entrance to exit with green centre markers.
        AllCellsLi[SolutionIndx[SolutionIndx.Count - 1]].GetComponent<CellSC>().CenterSP.GetComponent<Renderer>().enabled = true;

        for (int s = 0; s < SolutionIndx.Count; s++)
        {
            SpriteRenderer centre = AllCellsLi[SolutionIndx[s]].GetComponent<CellSC>().CenterSP;
            centre.color = Color.green; centre.enabled = true;

        }
       
    }
    void RandomTurn()
    {
        turnCount++;
       
        // Only the first arrival in the top row counts; Path then runs from the entrance to here,
        // and SolPathIndx is the next free AllPaths slot.
        if (!solutionFound && CrrntCllIdx >= lastRowStindx)
        {
            SolutionIndx.AddRange(Path);
            SolPathIndx = AllPaths.Count;
            OpenExitCll(AllCellsLi[CrrntCllIdx].GetComponent<CellSC>());
            solutionFound = true;
        }
        if (KeyL&&AllPaths.Count>=3) { SolKey = true; KeyL = false; }
        AvalbleClls.Clear();
        if (CheckIfAvlbNear(CrrntCllIdx))
        {
            NextRndCll = AvalbleClls[Random.Range(0, AvalbleClls.Count)];

            OpenClls.Add(NextRndCll);
            Path.Add(NextRndCll);
            CellSC nxtCllSC = AllCellsLi[NextRndCll].GetComponent<CellSC>();


            CellSC CrrntCllSC = AllCellsLi[CrrntCllIdx].GetComponent<CellSC>();
            OpenCell(CrrntCllIdx, NextRndCll, nxtCllSC, CrrntCllSC);

            CrrntCllIdx = NextRndCll;
            RandomTurn();
        }
        else
        {
            // On a dead end while branches are still recorded, keep a copy of Path. Then rebuild
            // Path as the prefix of a stored path up to its first cell with an unopened neighbour
            // and resume there, so every stored path begins at the entrance.
            if (!solutionFound || !SolKey)
            {
                List<int> TotalPath = new List<int>();

                for (int j = 0; j < Path.Count; j++)
                {
                    TotalPath.Add(Path[j]);
                }
                AllPaths.Add(TotalPath); Path.Clear();
                // With every cell open nothing is resumed and the recursion unwinds.
                if (OpenClls.Count < Totclls)
                {
                    bool stop = false;
                    for (int p = 0; p < AllPaths.Count; p++)
                    {
                        Path.Clear();
                        for (int i = 0; i < AllPaths[p].Count; i++)
                        {
                            rescanCount++;
                            AvalbleClls.Clear();
                            int PathNum = AllPaths[p][i]; Path.Add(PathNum);
                            // NoGoCll cells had no unopened neighbour when checked, and opening
                            // more cells cannot give them one.
                            if (!NoGoCll.Contains(PathNum) && CheckIfAvlbNear(PathNum))
                            {
                                CrrntCllIdx = PathNum; stop = true; break;
                            }
                        }
                        if (stop)
                        {
                            stop = false;
                            RandomTurn();
                            break;
                        }
                    }
                }
            }
            else
            {

                // Later dead ends resume from the solution, scanning back from the exit end. Once
                // CountR passes 5 (seven resumes in all), or no solution cell has room,
                // scanAllOpen resumes from the earliest-opened cell with room.
                if (OpenClls.Count < Totclls)
                {
                    if (!scanAllOpen)
                    {

                        bool stop = false;
                        if(CountR>5) 
                        {
                            
                            scanAllOpen = true;
                        }
                        for (int j=SolutionIndx.Count-1;j >= 0;j--)
                        {
                                
                            AvalbleClls.Clear();
                            if (CheckIfAvlbNear(SolutionIndx[j]))
                            {
                                stop = true; CountR++;CrrntCllIdx = SolutionIndx[j]; RandomTurn();
                                break;
                            }
                        }
                        if (!stop)
                        {
                            scanAllOpen = true; RandomTurn();
                        }
                    }
                    else
                    {
                        for (int j = 0; j < OpenClls.Count; j++)
                        {
                            AvalbleClls.Clear();
                            if (CheckIfAvlbNear(OpenClls[j]))
                            {
                                CrrntCllIdx = OpenClls[j]; RandomTurn(); break;
                            }
                        }
                    }

                }

            }
        }
    }

    /// <summary>
    /// Appends, never clears, each unopened neighbour: ±Clmns changes row, and ±1 changes column
    /// but is blocked at a row's ends so it cannot wrap. With 7 columns, cell 13 offers 20, 6 and
    /// 12 but not 14. A cell with none goes into NoGoCll.
    /// </summary>
    bool CheckIfAvlbNear(int CrrntcellDX)
    {
        
       int RightDY = CrrntcellDX + Clmns;
        if (RightDY < AllCellsLi.Count & !OpenClls.Contains(RightDY))
        { AvalbleClls.Add(RightDY); }
        int LeftDY = CrrntcellDX - Clmns;
        if (LeftDY >= 0 & !OpenClls.Contains(LeftDY))
        {
            AvalbleClls.Add(LeftDY);
        }
        int UpDY = CrrntcellDX + 1;
        if (UpDY < AllCellsLi.Count & !((CrrntcellDX + 1) % Clmns == 0) & !OpenClls.Contains(UpDY))
        {
            AvalbleClls.Add(UpDY);
        }
        int DownDY = CrrntcellDX - 1;
        if (DownDY >= 0 & !(CrrntcellDX % Clmns == 0) & !OpenClls.Contains(DownDY))
        {
            AvalbleClls.Add(DownDY);
        }
        if (AvalbleClls.Count > 0) { return true; }
        NoGoCll.Add(CrrntcellDX);
        return false;
    }
    /// <summary>
    /// 2D hides only the Up wall's sprite while 3D deactivates it; with a key, the lock sits 0.41
    /// above that wall.
    /// </summary>
    void OpenExitCll(CellSC CrrntCllSC)
    {
        if(KeyB) 
        {
            Vector3 exitWallPos = CrrntCllSC.Up.transform.position;
            LockPref.position = new Vector3(exitWallPos.x, exitWallPos.y+0.41f, exitWallPos.z);
        }
        if (Mz3d) { CrrntCllSC.Up.SetActive(false); }else
        { CrrntCllSC.Up.GetComponent<SpriteRenderer>().enabled = false; }
        
        CrrntCllSC.Exit = true;
    }
    /// <summary>
    /// Single-player hides the Dn wall's sprite, multiplayer deactivates it; Entrance is moved onto
    /// that wall.
    /// </summary>
    void OpenEntranceCll(CellSC CrrntCllSC)
    {
        if (!Multipl)
        {
            CrrntCllSC.Dn.GetComponent<SpriteRenderer>().enabled = false;
        }
        else
        {
            CrrntCllSC.Dn.SetActive(false);
        }
        CrrntCllSC.Entrance = true;
        Entrance.position = CrrntCllSC.Dn.transform.position;
    }
    /// <summary>
    /// Direction is read against the field CrrntCllIdx, which RandomTurn updates only after this
    /// call. MazeRec parts are x Up, y Dn, z Ri and w Le, zeroed as walls fall: with 7 columns, 10
    /// to 17 opens 10's Up and 17's Dn.
    /// </summary>
    void OpenCell(int Crrntcll,int tocll, CellSC nxtCllSC, CellSC CrrntCllSC)
    {
        if (tocll == CrrntCllIdx + 1)
        {
            nxtCllSC.Le.SetActive(false); CrrntCllSC.Ri.SetActive(false);

            if (Multipl) 
            {
                MazeRec[tocll] = new Vector4(MazeRec[tocll].x, MazeRec[tocll].y, MazeRec[tocll].z, 0);
                MazeRec[Crrntcll] = new Vector4(MazeRec[Crrntcll].x, MazeRec[Crrntcll].y, 0, MazeRec[Crrntcll].w);
            }
        }
        else if (tocll == CrrntCllIdx - 1)
        {
            nxtCllSC.Ri.SetActive(false); CrrntCllSC.Le.SetActive(false);
            if (Multipl)
            {
                MazeRec[tocll] = new Vector4(MazeRec[tocll].x, MazeRec[tocll].y, 0, MazeRec[tocll].w);
                MazeRec[Crrntcll] = new Vector4(MazeRec[Crrntcll].x, MazeRec[Crrntcll].y, MazeRec[Crrntcll].z, 0);
            }
        }
        else if (tocll == CrrntCllIdx + Clmns)
        {
            nxtCllSC.Dn.SetActive(false); CrrntCllSC.Up.SetActive(false);
            if (Multipl)
            {
                MazeRec[Crrntcll] = new Vector4(0, MazeRec[Crrntcll].y, MazeRec[Crrntcll].z, MazeRec[Crrntcll].w);
                MazeRec[tocll] = new Vector4(MazeRec[tocll].x, 0, MazeRec[tocll].z, MazeRec[tocll].w);
            }
        }
        else if (tocll == CrrntCllIdx - Clmns)
        {
            nxtCllSC.Up.SetActive(false); CrrntCllSC.Dn.SetActive(false);
            if (Multipl)
            {
                MazeRec[tocll] = new Vector4(0, MazeRec[tocll].y, MazeRec[tocll].z, MazeRec[tocll].w);
                MazeRec[Crrntcll] = new Vector4(MazeRec[Crrntcll].x, 0, MazeRec[Crrntcll].z, MazeRec[Crrntcll].w);
            }
        }
    }
}

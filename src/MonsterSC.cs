/*
 * Moves a monster from cell to cell: each step it casts four rays, picks a target among the
 * non-wall objects they hit, and slides to it over 1/spd seconds (about 0.67 s). It follows the
 * only way on through corridors and corners, reverses only at dead ends, and picks at random at
 * junctions.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterSC : MonoBehaviour
{
    bool moving; float spd = 1.5f; float timerM;
    List<Transform> AllClls = new List<Transform>();
    Transform ToTarg; int WallLyer; List<Transform> HitsL = new List<Transform>();
    int DirCnt; int TDir; Vector3 InitPos;bool starting;
    List<int> AvailbDir= new List<int>(); public MazeGen MazeGenSc;float Scl;
    private void OnEnable()
    {
        AllClls = MazeGenSc.AllCellsLi;
    }
    void Start()
    {
        // Rays test layers 9 and 14 only and start Scl, 40% of the x scale, from the centre.
        WallLyer = 1 << 14 | 1 << 9;Scl=transform.localScale.x*0.4f;
    }
    public void StartMonster()
    {
        // Picks any index from Clmns to the last cell, so row 0, where the entrance is, never gets
        // a monster.
        int MonsterPos = UnityEngine.Random.Range(MazeGenSc.Clmns, AllClls.Count);
        CellSC StartCll = AllClls[MonsterPos].GetComponent<CellSC>();
        InitPos = StartCll.CenterSP.transform.position;transform.position = InitPos;starting = true;
    }
    bool KeepMoving()
    {AvailbDir.Clear();
        DirCnt = 0;HitsL.Clear();
        for (int i=0;i<4;i++)
        {
            GetHitTrans(DirCnt);DirCnt++;
        }
        // HitsL positions are read as directions 0 up, 1 down, 2 right, 3 left, so each of the
        // four rays needs a hit. Reversing is left out of the choice: heading up (0) with only
        // right not tagged wl, it turns right (TDir 2); with nothing free it goes back down.
        int oppositeDir = 0; int FreeDrCnt = 0; int FreeDr = 0;
        if (TDir == 0)  {  oppositeDir = 1; }else if (TDir == 1)  {  oppositeDir = 0; }else if (TDir == 2)  {  oppositeDir = 3; }else {   oppositeDir = 2; }
        
        for (int i = 0; i < HitsL.Count; i++)
        {
            if (i != oppositeDir)
            {
                if(HitsL[i].tag!="wl") { FreeDrCnt++; FreeDr = i; AvailbDir.Add(i); }
            }
        }
        if (FreeDrCnt == 1) { ToTarg = HitsL[FreeDr]; TDir = FreeDr; return true; }
        else if(FreeDrCnt == 0) { ToTarg = HitsL[oppositeDir]; TDir = oppositeDir; return true; }
        int dir = AvailbDir[UnityEngine.Random.Range(0, AvailbDir.Count)];
         ToTarg = HitsL[dir]; TDir = dir;
        return true;
       
    }
    

    void GetHitTrans(int DirCnt)
    {
        Vector3 StPos;Vector2 direct;
        if (DirCnt == 0) { direct = Vector2.up;StPos = new Vector2(transform.position.x, transform.position.y + Scl); }
        else if (DirCnt == 1) { direct = Vector2.down;StPos = new Vector2(transform.position.x, transform.position.y -Scl); }
        else if (DirCnt == 2) { direct = Vector2.right; StPos = new Vector2(transform.position.x +Scl, transform.position.y); }
        else { direct = Vector2.left; StPos = new Vector2(transform.position.x - Scl, transform.position.y); }
        RaycastHit2D ChkHit = Physics2D.Raycast(StPos, direct, 15, WallLyer);
        if (ChkHit) { HitsL.Add(ChkHit.transform); }
    }
    private void Update()
    {
        if (starting)
        {
            timerM += Time.deltaTime;
            // Waits one second after StartMonster before the first step; the same timer then
            // measures step progress.
            if (timerM > 1f)
            {
                KeepMoving();moving = true; timerM = 0;starting = false;
            }
        }
        
        if (moving)
        {
            timerM += Time.deltaTime*spd;
            transform.position = Vector2.Lerp(InitPos,ToTarg.position, timerM);
            if (timerM>=1f)
            {
                timerM = 0; InitPos = ToTarg.position;transform.position = ToTarg.position;
                if (!KeepMoving())
                {
                    moving = false;
                }
            }
        }
    }
}

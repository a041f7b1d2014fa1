/*
 * Moves a computer opponent through a generated maze one cell at a time. StartBot turns the maze's
 * cell indexes into three waypoint routes, followed in turn: the key path, that path reversed back
 * to where it left the solution, and the rest of the solution. Update alternates timed pauses and
 * animated steps. Each pause ends in Pauses, which sets the next wait and then follows the route
 * through FindDirc, diverts at random, or retraces a diversion from DivertLst. KeepMoving extends
 * a step through corridors, and ChncOfPlyrwin lengthens pauses and makes diversions likelier.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Maze opponent. A one-cell step (stepping) and the pause until the next decision (paused) are
/// never meant to run together.
/// </summary>
public class botPlayer3D : MonoBehaviour
{
    /// <summary>
    /// Step speed in cells per second: Update adds Time.deltaTime * spd to the step fraction, so 6
    /// crosses a cell in about 0.17 s.
    /// </summary>
    public float spd = 6f;
    
    bool stepping;
    RaycastHit hit;
    int WallLyer;
    List<int> AvailbDir = new List<int>();
    /// <summary>
    /// Offset for ray origins in GetHitTrans; only Start assigns it, to 0, so every ray leaves from
    /// the bot's own position.
    /// </summary>
    float Scl;
    /// <summary>
    /// Filled by KeepMoving with one hit per direction 0 to 3, so HitsL[i] matches direction i as
    /// long as each of the four rays hits.
    /// </summary>
    List<Transform> HitsL = new List<Transform>();
    /// <summary>
    /// Transform the current step heads for; Update reads its parent's CellSC on arrival, so any
    /// non-wall hit needs a CellSC parent.
    /// </summary>
    Transform ToTarg;
    Vector3 ToTargPos, InitPos;
    float timerM;
    public Transform startPos;

    List<Transform> AllCellsLi = new List<Transform>();
    List<int> SolutionIndx = new List<int>();
    List<Vector3> SolutV3 = new List<Vector3>();

    int TDir;
    /// <summary>
    /// Fraction of CurrentSol covered, 0 at its first waypoint and 1 at its last; it keeps its old
    /// value while the bot is off the route.
    /// </summary>
    float PercentTosol;
    public GameObject WaitPanel;
    Animator BotAnimi;
    List<int> KeyPath = new List<int>();
    List<Vector3> KeyPV3 = new List<Vector3>(), CurrentSol = new List<Vector3>(), KeyPV3Rev = new List<Vector3>();
    public managerSC manager;
    public MazeGen MazeGenSC;
    public MultiPManager multiManager;
    Vector3 OrigPos;
    /// <summary>
    /// Seconds the current pause lasts; StartBot makes the first wait a whole number from 10 to 29.
    /// </summary>
    float nxtMv = 1f;
    bool KeyColl;
    int DirCnt = 0;
    /// <summary>
    /// Stack of cells recorded where diversions ended; RevertToPath pops them to walk the bot back.
    /// </summary>
    List<Vector3> DivertLst = new List<Vector3>();
    Transform FirstTrStep;
    /// <summary>
    /// Which route CurrentSol holds: 0 for the key path, 1 for the way back from the key, 2 for the
    /// remaining solution.
    /// </summary>
    int SolPathCount;
    bool idleSet;
    Vector3 InitPosmdl = Vector3.zero, Initrot = Vector3.zero;
    /// <summary>
    /// Between 0.8 and 0.95 normally, or 0.1 when Testing; higher values lengthen pauses and make
    /// diversions likelier.
    /// </summary>
    float ChncOfPlyrwin;
    bool DivrtB;
    public Image BotIcon, PlayerIcon, BotKeyIcon;
    public bool Testing;
    float timerB;
    private void OnEnable()
    {
        RandFM = Random.Range(0, 2);
        if (RandFM == 1)
        {
            FemaleP.SetActive(true);
            BotPlyrmdl = FemaleP.transform;
            BotAnimi = FemaleP.GetComponent<Animator>();

        }
        else
        {
            MaleP.SetActive(true);
            BotPlyrmdl = MaleP.transform;
            BotAnimi = MaleP.GetComponent<Animator>();
        }

    }
    void Start()
    {
        WallLyer = 16896;
        Scl = 0;
        lvl = 1;
    }
    int crosspointDx;
    int lvl;
    bool LongDivert;
    public void StartBot()
    {
        ChncOfPlyrwin = Random.Range(0.8f, 0.95f);
        nxtMv = Random.Range(10, 30);
        if (Testing)
        {
            ChncOfPlyrwin = 0.1f;
        }
        manager.Sttime = false;
        transform.position = startPos.position;
        AllCellsLi = MazeGenSC.AllCellsLi;
        SolutionIndx = MazeGenSC.SolutionIndx;
        KeyPath = MazeGenSC.AllPaths[MazeGenSC.KeypathIdx];
        bool PathCrossed = false;
        for (int i = 0; i < SolutionIndx.Count; i++)
        {
            SolutV3.Add(AllCellsLi[SolutionIndx[i]].GetComponent<CellSC>().CenterSP.transform.position);
        }
        for (int i = 0; i < KeyPath.Count; i++)
        {
            KeyPV3.Add(AllCellsLi[KeyPath[i]].GetComponent<CellSC>().CenterSP.transform.position);
            // Stops at the first cell where the key path leaves the solution, and crosspointDx is
            // the last shared cell. For example, divergence at i=4 gives 3. A key path that runs on
            // past the whole solution leaves it after the solution's last cell.
            if (!PathCrossed & (i >= SolutV3.Count || Vector3.Distance(KeyPV3[i], SolutV3[i]) > 0.5f))
            {
                PathCrossed = true;
                crosspointDx = i - 1;
            }
        }
        if (crosspointDx < 0) { crosspointDx = 0; }
        // Return route: the key path reversed, from its last cell down to and including the
        // crosspoint. Example: 9 key cells with crosspointDx 3 give cells 8, 7, 6, 5, 4, 3.
        for (int i = KeyPV3.Count - 1; i >= crosspointDx; i--)
        {
            KeyPV3Rev.Add(KeyPV3[i]);
        }
        // Drops the shared cells 0 to crosspointDx, so SolutV3 starts one cell past the
        // crosspoint; with crosspointDx 3, the first four go.
        for (int i = 0; i <= crosspointDx; i++)
        {
            SolutV3.RemoveAt(0);
        }

        if (KeyPV3.Count > 0)
        {
            CurrentSol = KeyPV3;
        }

        // Cell that Pauses checks: a diversion within 0.5 of it never picks direction 1.
        FirstTrStep = AllCellsLi[(MazeGenSC.Clmns / 2)];
        paused = true;
        SelectCharPlayer();
    }
    void SelectCharPlayer()
    {
        Sprite img = manager.Heroes[RandFM];
        BotIcon.sprite = img;
        BotIcon.color = Color.white;
        SpriteRenderer PlyrI = GetComponent<SpriteRenderer>();
        PlyrI.sprite = img;
    }
    public void AfterMazeGen(Vector3 orpos)
    {
        OrigPos = orpos;
        transform.position = OrigPos;
    }
    void MoveP(int Dir)
    {
        if (stepping) { return; }
        InitPos = transform.position;

        if (IfCanMove(Dir))
        {
            GetHitTrans(Dir, true);
            TDir = Dir;
            PlyerFacing(true);
            BotAnimi.ResetTrigger("Idle");
            // Run is triggered once per stretch of steps; Update's Idle trigger clears the flag
            // again.
            if (!Run)
            {
                BotAnimi.SetTrigger("Run");
                Run = true;
            }
            stepping = true;
            Movemdl();
        }
        else
        {
            // A blocked diversion is dropped and a new pause starts, so the next decision comes
            // after another wait.
            if (DivrtB)
            {
                DivrtB = false;
                paused = true;
            }
        }
    }
    void Movemdl()
    {
        InitPosmdl = BotPlyrmdl.localPosition;
        tmrmdl = 0; mvmdl = true;
    }
    bool IfCanMove(int Dir)
    {
        GetHitTrans(Dir, true);
        if (ToTarg.tag != "wl") { return true; }
        return false;
    }
    /// <summary>
    /// Runs when a step ends. Exactly one open way, not counting the way back, continues the step;
    /// a dead end or a junction stops it.
    /// </summary>
    bool KeepMoving()
    {
        AvailbDir.Clear();
        DirCnt = 0;
        HitsL.Clear();
        for (int i = 0; i < 4; i++)
        {
            GetHitTrans(DirCnt, false);
            DirCnt++;
        }
        int oppositeDir = 0;
        int FreeDrCnt = 0, FreeDr = 0;
        if (TDir == 0) { oppositeDir = 1; } else if (TDir == 1) { oppositeDir = 0; }
        else if (TDir == 2) { oppositeDir = 3; } else { oppositeDir = 2; }
        for (int i = 0; i < HitsL.Count; i++)
        {
            if (i != oppositeDir)
            {
                if (HitsL[i].tag != "wl") { FreeDrCnt++; FreeDr = i; AvailbDir.Add(i); }
            }
        }
        if (FreeDrCnt == 1)
        {
            ToTarg = HitsL[FreeDr];
            ToTargPos = ToTarg.position;
            TDir = FreeDr;
            PlyerFacing(false);
            return true;
        }
        else if (FreeDrCnt == 0)
        {
            // Dead end: the bot turns to face the way it came and stops, and the next decision
            // moves it.
            ToTarg = HitsL[oppositeDir];
            ToTargPos = ToTarg.position;
            TDir = oppositeDir;
            PlyerFacing(false);
            return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Target yaws are 0 forward, 180 back, 90 right and 270 left. For forward and left, the
    /// current yaw picks 360 or -90 instead, so Update's Lerp turns the short way. Example: yaw 0
    /// turning left targets -90.
    /// </summary>
    void PlyerFacing(bool NwpathSl)
    {
        // Random local offset for the model, between -1.5 and 1.5: on z for directions 0 and 1, on
        // x for 2 and 3, used only when NwpathSl is true.
        float RandSd = Random.Range(-1.5f, 1.5f);
        Vector3 modelPos = BotPlyrmdl.localPosition;
        if (TDir == 0)
        {
            if (BotPlyrmdl.eulerAngles.y > 180) { plyrrot.y = 360; } else { plyrrot.y = 0; }
            if (NwpathSl) { plyrModlpos = new Vector3(modelPos.x, modelPos.y, RandSd); }
        }
        else if (TDir == 1)
        {
            plyrrot.y = 180;
            if (NwpathSl) { plyrModlpos = new Vector3(modelPos.x, modelPos.y, RandSd); }
        }
        else if (TDir == 2)
        {
            plyrrot.y = 90;
            if (NwpathSl) { plyrModlpos = new Vector3(RandSd, modelPos.y, modelPos.z); }
        }
        else if (TDir == 3)
        {
            if (BotPlyrmdl.eulerAngles.y < 90) { plyrrot.y = -90; } else { plyrrot.y = 270; }
            if (NwpathSl) { plyrModlpos = new Vector3(RandSd, modelPos.y, modelPos.z); }
        }
        RotBl = true;
    }
    /// <summary>
    /// Casts a 10-unit ray toward direction DirCnt against the WallLyer mask; a miss leaves HitsL
    /// and ToTarg unchanged.
    /// </summary>
    void GetHitTrans(int DirCnt, bool Single)
    {
        Vector3 raydir; Vector3 pos;
        if (DirCnt == 0)
        {
            raydir = Vector3.forward;
            pos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        }
        else if (DirCnt == 1)
        {
            raydir = Vector3.back;
            pos = new Vector3(transform.position.x, transform.position.y - Scl, transform.position.z);
        }
        else if (DirCnt == 2)
        {
            raydir = Vector3.right;
            pos = new Vector3(transform.position.x + Scl, transform.position.y, transform.position.z);
        }
        else
        {
            raydir = Vector3.left;
            pos = new Vector3(transform.position.x - Scl, transform.position.y, transform.position.z);
        }

        if (Physics.Raycast(pos, raydir, out hit, 10, WallLyer))
        {
            if (!Single) { HitsL.Add(hit.transform); }
            else
            {
                ToTarg = hit.transform;
                ToTargPos = ToTarg.position;
            }
        }
    }
    /// <summary>
    /// Clearing stepping, paused and mvmdl leaves every branch of Update idle, so the bot stays put
    /// until these are set again.
    /// </summary>
    public void StopPlayer()
    {
        stepping = false;
        paused = false;
        mvmdl = false;
    }
    public void DeActivSP()
    {
        multiManager.InvisDialog();
        if (multiManager.EnmInvis)
        {
            SpriteRenderer BoSprite = GetComponent<SpriteRenderer>();
            BoSprite.enabled = false;
        }
    }
    bool InMz;
    int inMzC;
    /// <summary>
    /// Scripts the first two decisions. The first is one step right, with paused set again and the
    /// bot passed to GoInvisible; the second is one step forward. Both return false, so Pauses
    /// makes no choice of its own.
    /// </summary>
    bool GetPInMaze()
    {

        if (!InMz)
        {

            if (inMzC == 0)
            {
                MoveP(2);
                paused = true;
                multiManager.GoInvisible(gameObject);
               
            }
            else
            {
                MoveP(0);
                InMz = true;
            }
            inMzC++;
            return false;
        }
        return true;
    }
    bool Reverting;
    void Pauses()
    {
        GetPercntTOsol();
        int nxtmov = Random.Range(0, 5);
        // One time in five, a long pause that shrinks as the route gets done. Example:
        // ChncOfPlyrwin 0.9 and PercentTosol 0.2 give 2.3 to 7.5 times 0.8, that is 1.84 to 6 s.
        if (nxtmov == 2)
        {
            nxtMv = Random.Range(0.5f + (2.0f * ChncOfPlyrwin), 3f + (5f * ChncOfPlyrwin)) * (1 - PercentTosol);
        }
        else
        {
            nxtMv = Random.Range(0.2f + (0.6f * ChncOfPlyrwin), 1f + (1f * ChncOfPlyrwin));
        }
        int nxtmov2 = Random.Range(0, 8);
        // One time in eight, while less than halfway, a long stop overrides both; for 0.9 it lasts
        // 6.8 to 12.2 s.
        if (nxtmov2 == 2 & PercentTosol < 0.5f)
        {
            nxtMv = Random.Range(5f + (2f * ChncOfPlyrwin), 5f + (8f * ChncOfPlyrwin));
        }
        if (GetPInMaze())
        {
            // Diverting needs a roll of 0, and ProbabFact widens the roll as ChncOfPlyrwin falls.
            // Example: 0.9 gives ceil(0.4) = 1 and a one-in-four chance; 0.1 gives 4 and one in
            // seven.
            int ProbabFact = Mathf.CeilToInt(4f * (1 - ChncOfPlyrwin));
            int DvertorNot;
            if (ChncOfPlyrwin <= 1f)
            {
                DvertorNot = Random.Range(0, 3 + ProbabFact);
            }
            else
            {
                DvertorNot = Random.Range(0, 5 - Mathf.CeilToInt(lvl * 0.5f));
            }
            if (PercentTosol > 0.75f)
            {
                DvertorNot = 100;
            }
            // A decision that doesn't divert first undoes recorded diversions, newest first, and
            // only then follows the route; Reverting keeps the retreat going whatever the roll.
            if (DvertorNot != 0 || Reverting)
            {
                if (DivertLst.Count > 0)
                {
                    RevertToPath();
                }
                else
                {
                    FindDirc();
                }
            }
            else
            {
                DivrtB = true;
                int RandDivert = Random.Range(0, 4);
                float DistTobtoStp = Vector3.Distance(transform.position, FirstTrStep.position);
                if (DistTobtoStp < 0.5f)
                {
                    print("first step   ****");
                    int[] FirstDirc = { 0, 2, 3 };
                    RandDivert = FirstDirc[Random.Range(0, FirstDirc.Length)];
                }
                MoveP(RandDivert);
            }
        }
    }
    void DirtoPos(int dirtpos)
    {
        switch (dirtpos)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
        }
    }
    /// <summary>
    /// Pops the newest recorded cell and steps toward it; Reverting stays true while entries
    /// remain.
    /// </summary>
    void RevertToPath()
    {
        int dir = PosToDir(DivertLst[DivertLst.Count - 1]);
        DivertLst.RemoveAt(DivertLst.Count - 1);
        if (DivertLst.Count > 0)
        {
            Reverting = true;
        }
        else
        {
            Reverting = false;
        }
        MoveP(dir);
    }
    /// <summary>
    /// Checks x before z with a 0.1 tolerance; anything not right, left or forward, including the
    /// bot's own position, maps to 1.
    /// </summary>
    int PosToDir(Vector3 toposx)
    {
        if (toposx.x - transform.position.x > 0.1f)
        { return 2; }
        else if (toposx.x - transform.position.x < -0.1f)
        { return 3; }
        else if (toposx.z - transform.position.z > 0.1f)
        { return 0; }
        else
        { return 1; }
    }
    /// <summary>
    /// Uses the first CurrentSol entry within 0.5 of the bot: entry 5 of 11 gives 5 / 10 = 0.5.
    /// </summary>
    void GetPercntTOsol()
    {
        for (int i = 0; i < CurrentSol.Count; i++)
        {
            float Dist = Vector3.Distance(CurrentSol[i], transform.position);
            if (Dist < 0.5f)
            {
                PercentTosol = (float)i / (CurrentSol.Count - 1);

                break;
            }
        }
    }
    /// <summary>
    /// Steps toward the entry after the one the bot stands on; off the route, next stays 0 and it
    /// heads for the first entry.
    /// </summary>
    void FindDirc()
    {
        int next = 0;
        for (int i = 0; i < CurrentSol.Count; i++)
        {
            float Dist = Vector3.Distance(CurrentSol[i], transform.position);
            if (Dist < 0.5f)
            {
                next = i + 1;
                break;
            }
        }
        if (next < CurrentSol.Count)
        {
            if (CurrentSol[next].x - transform.position.x > 0.1f)
            { MoveP(2); }
            else if (CurrentSol[next].x - transform.position.x < -0.1f)
            { MoveP(3); }
            else if (CurrentSol[next].z - transform.position.z > 0.1f)
            { MoveP(0); }
            else if (CurrentSol[next].z - transform.position.z < -0.1f)
            { MoveP(1); }
        }
        else if (next >= CurrentSol.Count && SolPathCount < 2)
        {
            // At a route's end it moves to the next route and retries once. KeyPV3Rev starts on
            // the last key-path cell, so the retry heads for its second entry. SolutV3 no longer
            // holds the crosspoint, so the bot heads for SolutV3[0].
            SolPathCount++;
            if (SolPathCount == 1)
            {
                multiManager.ChangeProgressBarS();
                CurrentSol = KeyPV3Rev;
            }
            else
            {
                CurrentSol = SolutV3;
            }
            FindDirc();
        }
    }
    public void MainPlyrWon()
    {
        stepping = false;
        mvmdl = false;
        paused = false;
    }
    void GameOver()
    {
        multiManager.RecievedGameoVer();
    }
    bool RotBl;
    Vector3 plyrModlpos, plyrrot;
    bool mvmdl;
    public GameObject MaleP, FemaleP;
    int RandFM;
    public Transform BotPlyrObj;
    public Transform BotPlyrmdl;
    bool Run, paused;

    private void Update()
    {
        // The pause waits for a step in progress to end.
        if (paused && !stepping)
        {
            if (!idleSet)
            {
                // Idle is not triggered before the first decision.
                if (decisions >= 1)
                {
                    BotAnimi.SetTrigger("Idle");
                    Run = false;
                    idleSet = true;
                }
            }
            timerB += Time.deltaTime;
            if (timerB >= nxtMv)
            {
                decisions++;
                timerB = 0;
                paused = false;
                idleSet = false;
                Pauses();
            }
        }
        if (stepping)
        {
            timerM += Time.deltaTime * spd;
            transform.position = Vector3.Lerp(InitPos, ToTargPos, timerM);
            if (RotBl)
            {
                // Vector3.Lerp clamps its factor, so the turn is complete after the first third of
                // the step.
                BotPlyrmdl.eulerAngles = Vector3.Lerp(Initrot, plyrrot, timerM * 3);
            }
            // On arrival the bot snaps to the target and remembers where the step began. The exit
            // ends the game, an uncollected key stops it, and otherwise KeepMoving decides.
            if (timerM >= 1.0f)
            {
                RotBl = false;
                Initrot = BotPlyrmdl.eulerAngles;
                timerM = 0;
                prevPos = InitPos;
                InitPos = ToTarg.position;
                transform.position = ToTarg.position;


                CellSC cell = ToTarg.parent.GetComponent<CellSC>();
                if (cell.Exit)
                {
                    GameOver();
                    paused = true;
                    stepping = false;
                }
                else if (cell.Key == true && KeyColl == false)
                {
                    multiManager.GoVisible();
                    BotKeyIcon.color = Color.green;
                    multiManager.PlayEnemKeySFX();
                    manager.ShowMssg("Opponent collected key", 2);
                    KeyColl = true;
                    stepping = false;
                    paused = true;
                }
                else if (!KeepMoving())
                {
                    // A diversion ending here records the cell the last step began from, as the
                    // point RevertToPath returns to.
                    if (DivrtB)
                    {
                        DivrtB = false;
                        DivertLst.Add(prevPos);

                    }
                    stepping = false;
                    paused = true;
                }
                //progress bar checking
                if (SolPathCount == 0 || SolPathCount == 2)
                {
                    GetPercntTOsol();
                    multiManager.ProgressBaranimi(PercentTosol);
                }
                else if (SolPathCount == 1 && PercentTosol > 0.9)
                {
                    // On the way back the bar resets only once the last reading passes 0.9; on
                    // this leg PercentTosol changes only in Pauses.
                    multiManager.ProgressBaranimi(0);

                }

            }
        }
        //Player model movement
        if (mvmdl)
        {
            // The slide takes one second whatever spd is, so it can span several steps; Movemdl
            // restarts it from the current offset.
            tmrmdl += Time.deltaTime;
            BotPlyrmdl.localPosition = Vector3.Lerp(InitPosmdl, plyrModlpos, tmrmdl);
            if (tmrmdl >= 1.0f)
            {
                InitPosmdl = BotPlyrmdl.localPosition;
                tmrmdl = 0;
                mvmdl = false;
            }
        }
    }
    Vector3 prevPos;
    float tmrmdl;
    int decisions;
    float Rottmr;
}

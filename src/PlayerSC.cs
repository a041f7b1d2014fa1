/*
 * Moves a maze player from target to target, where each target is the object hit by a 2D raycast
 * on the wall mask, using directions 0 up, 1 down, 2 right, 3 left. MoveP starts a move. Update
 * interpolates toward ToTarg each frame. On arrival, Update handles exit and key cells or calls
 * KeepMoving, which follows a corridor until a junction or dead end. Outside thriller mode,
 * GetNewTrack keeps Tracks and TrMovesL as a stack of drawn path segments and pops one when the
 * player reverses. AfterMazeGen sets the mode and the start position that obstacle hits send the
 * player back to.
 */
using UnityEngine; 
using System.Collections.Generic;
using UnityEngine.UI;


public class PlayerSC : MonoBehaviour { 
    /// <summary>
    /// True while Update is interpolating toward ToTarg; MoveP ignores input while it is set.
    /// </summary>
    private bool moving ;
    private RaycastHit2D hit ;
    private int WallLyer ;
    private float Scl ;
    private Transform ToTarg ;
    private Vector2 InitPos ;
    private float timerM ;
    private int TDir ;
    public GameObject TrackPref ;
    public Transform TracksP ;
    private bool DistTrack ;
    private Transform CrrntTrack ;
    private SpriteRenderer CrrntTrackSP ;
    private Vector3 TrackIniPos ;
    public managerSC manager ;
    public MazeGen MazeGenSC ;
    public List<Animator> ArrowsL ;
    private Vector3 OrigPos ;
    private bool Thrillr ;
    public float spd = 6 ;// player speed
    public List<Transform> Tracks = new List<Transform>();
    public List<int> TrMovesL = new List<int>();
    private List<int> AvailbDir = new List<int>();
    private List<Transform> HitsL = new List<Transform>();
    public GameObject TrailTr ;
    public AudioSource StepSFX  ;
    public AudioSource ObstSFX  ;
    public bool Manual ;
    public GameObject ManualBtn ;
    public Image MyKeyIcon ;
    public PlayerSCMulti PlayerMult ;
    public bool MultiPl ;

    void Start ( ) {
        WallLyer = 16896 ;//only scanning the walls
        // Ray origins are offset this far from the player's centre in the cast direction; for
        // example, an x scale of 1 gives 0.4 units.
        Scl = transform.localScale.x * 0.4f ;
    }

    void ThrillrSettings ( ) {
        ManualBtn.SetActive (true) ;
    }

    public void AfterMazeGen (Vector3 orpos ) {
        Thrillr = MazeGenSC.Thriller ;

        if (Thrillr ) {
            ThrillrSettings () ;
        }else{
            TrailTr.SetActive (false) ;
        }
        OrigPos = orpos ;
        transform.position = OrigPos ;

    }

    /// <summary>
    /// Dir uses the 0 up, 1 down, 2 right, 3 left coding shared by GetHitTrans, CheckIfOppsDir and
    /// ArrowsL.
    /// </summary>
    public void MoveP (int Dir ) {
        // Input is ignored while a move is in progress; moving is only cleared on arrival at a
        // stop, an obstacle, or StopPlayer.
        if (moving )return ;
        // The start point of the interpolation in Update, which runs from InitPos to ToTarg.
        InitPos = transform.position ;
        if (IfCanMove(Dir)) {
            if (!Thrillr)GetNewTrack (Dir) ;
            GetHitTrans (Dir , true) ;
            TDir = Dir ;
            moving = true ;

        }

    }

    void SendToMulti ( ) {
        if (MultiPl) {
            PlayerMult.SendInfo (ToTarg, 5 , 0) ;

        }
    }

    /// <summary>
    /// An obstacle cancels the move and resets position, start point and timer to OrigPos, but the
    /// drawn tracks stay.
    /// </summary>
    void OnTriggerEnter2D ( Collider2D coll ) {
        if (coll.tag == "Obst" ) {
            ObstSFX.Play () ;
            moving =false  ;
            transform.position =OrigPos ;
            InitPos = OrigPos ;
            timerM =0 ;
        }
    }

    /// <summary>
    /// Returns true when the first thing hit in Dir is not tagged "wl", leaving that hit in ToTarg
    /// as the move target.
    /// </summary>
    bool IfCanMove (int Dir ) {

        GetHitTrans (Dir , true ) ;
        if (ToTarg.tag !="wl" ) {
            SendToMulti () ; 
            return true ;
        }else {
            return false ;
        }


    }
    void GetNewTrack (int Dir ) {

     // A move opposite to the last recorded one retraces the newest segment, so it is popped here
     // and its sprite is destroyed on arrival in Update.
     if (TrMovesL.Count>0 && CheckIfOppsDir (Dir)) {
        Opps =true ;
         DistTrack = true ;
         Tracks.RemoveAt (Tracks.Count-1 ) ;
         TrMovesL.RemoveAt (TrMovesL.Count-1 ) ;

     } else {
        Opps =false ;
       TrMovesL.Add (Dir )  ;
       // Update measures the new segment's sprite width from this point.
       TrackIniPos = transform.position ;
       var track = Instantiate (TrackPref ,TracksP ) ;
       Transform trackTr = track.transform ;
       trackTr.position = transform.position ;
       Tracks.Add (trackTr ) ;

      // Dir 2 (right) keeps the prefab's zero rotation; the others rotate it to face their
      // direction.
      if (Dir ==0 ) {
           trackTr.localEulerAngles = new Vector3 (0 ,0 ,90 ) ;
      }else if (Dir ==1 ) {
          trackTr.localEulerAngles = new Vector3 (0 ,0 ,-90 ) ;
      }else if (Dir ==3 ) {
         trackTr.localEulerAngles = new Vector3 (0 ,0 ,180 ) ;
      }
      CrrntTrack = Tracks [Tracks.Count-1 ] ;
      CrrntTrackSP = CrrntTrack.GetComponent<SpriteRenderer> ();
   }

    }

    bool CheckIfOppsDir (int Dir ) {
        var lastDir = TrMovesL [TrMovesL.Count-1 ] ;
        // & binds tighter than ||, so each pair is tested together; e.g. Dir 3 after a last move
        // of 2 returns true.
        if (Dir ==0 & lastDir==1 || Dir ==1 &lastDir==0 ) {
            return true ;
        }else if (Dir ==2 & lastDir ==3 || Dir ==3 &lastDir ==2 ) {
            return true ;
        } else {
            return false ;
        }
    }

    /// <summary>
    /// Returns true only when travel can continue without input, and in that case sets ToTarg and
    /// TDir for the next hop.
    /// </summary>
    bool KeepMoving ( ) { 
        AvailbDir.Clear () ;
        DirCnt = 0 ;
        HitsL.Clear () ;

        // Casts all four directions in order 0 to 3, so HitsL positions line up with direction
        // codes.
        for (int i = 0 ; i<4 ; i ++ ) {
           GetHitTrans (DirCnt  , false ) ;
            DirCnt ++ ;
        }

        // The direction back the way the player came, which is never counted as a way forward.
        int oppositeDir = 0 ;
        int FreeDrCnt = 0 ;
        int FreeDr = 0 ;
        if (TDir ==0 ) {
            oppositeDir = 1 ;
        }else if (TDir ==1 ) {
            oppositeDir = 0 ;
        }else if (TDir ==2 ) {
            oppositeDir = 3 ;
        }else {
            oppositeDir = 2 ;

        }

        for (int i = 0 ; i<HitsL.Count ; i ++ ) {
            if (i !=oppositeDir && HitsL [i].tag !="wl" ) {
                FreeDrCnt ++ ;
                FreeDr = i ;
                AvailbDir.Add (i ) ;
                
            }
        }
        if (FreeDrCnt ==1 ) { // only 1 direction go !





            // In Manual mode the player coasts only straight ahead; a corridor turn stops it and
            // waits for input.
            if (Manual && FreeDr!=TDir ) {
                return false ;
            } else {
                ToTarg = HitsL [FreeDr ] ;
                SendToMulti () ;
                if (!Thrillr)GetNewTrack (FreeDr ) ;
                TDir = FreeDr ;
                return true ;
            }





            
        } else if (FreeDrCnt ==0 ) {
            // Dead end: the back direction is stored as target and TDir but the player stops here.
            ToTarg = HitsL [oppositeDir] ;
            TDir = oppositeDir ;
            if (!Manual && Thrillr)ArrowsL [oppositeDir].Play ("Arrow") ;

            if (!Manual )StepSFX.Play () ;
            return false  ;
        } else {//more than 1 dir
            // Junction: arrows light for every open way forward and the player stops.
            if (!Manual) {
                for (int i = 0 ; i<AvailbDir.Count ; i ++ ) {
                    ArrowsL [AvailbDir [i] ].Play ("Arrow") ;
                }
            }

            if (!Manual && Thrillr)ArrowsL [oppositeDir].Play ("Arrow") ;
            if (!Manual )StepSFX.Play () ;

            return false ;
        }
    }

    int DirCnt ;
    bool Opps ;

    /// <summary>
    /// Single true stores the hit in ToTarg, false appends it to HitsL; a miss changes neither.
    /// </summary>
    void GetHitTrans (int DirCnt, bool Single ) {

        Vector3 VecP;
        Vector2 VecD ;
       
        if (DirCnt==0 ) {
            VecD = Vector2.up;
            VecP = new Vector2 (transform.position.x, transform.position.y+Scl );
        }else if (DirCnt ==1 ) {
           VecD = Vector2.down ;
            VecP = new Vector2 (transform.position.x, transform.position.y-Scl );
        }else if (DirCnt ==2 ) {
           VecD = Vector2.right;
            VecP = new Vector2 (transform.position.x+Scl , transform.position.y );
        }else {
           VecD = Vector2.left ;
            VecP = new Vector2 (transform.position.x-Scl, transform.position.y );
        }
        
        // The ray reaches 5 units and only considers layers in WallLyer.
        RaycastHit2D Hit = Physics2D.Raycast (VecP , VecD , 5 , WallLyer ) ;
        if (Hit) {
            if (!Single) {
                HitsL.Add (Hit.transform ) ;
            } else {
               ToTarg = Hit.transform ;
            }
        }
    }

    public void StopPlayer ( ) {
        moving =false ;
    }

    void Update ( ) {

        if (moving ) {
            // With spd 6 at 60 frames per second, timerM gains about 0.1 per frame, so a hop takes
            // about 10 frames; Lerp clamps t at 1.
            timerM += (Time.deltaTime*spd ) ;
           transform.position =  Vector2.Lerp (InitPos , ToTarg.position ,timerM  ) ;
            if (!Thrillr ) {
                if (!Opps) {
                    // A new segment grows with the distance covered. A retraced one shrinks to the
                    // distance still left to the target.
                    CrrntTrackSP.size = new Vector2 (Vector2.Distance (TrackIniPos , transform.position ) ,CrrntTrackSP.size.y  ) ;
                } else {
                    CrrntTrackSP.size = new Vector2 (Vector2.Distance (ToTarg.position , transform.position ) ,CrrntTrackSP.size.y ) ;
                }

            }

            if (timerM >=1 ) {
                if (DistTrack ) {
                    DistTrack =false ;
                    // Destroys the sprite of the segment popped in GetNewTrack. The current track
                    // then falls back to the new top of the stack.
                    Destroy (TracksP.GetChild(TracksP.childCount-1 ).gameObject) ;
                    if (Tracks.Count > 0) {
                        CrrntTrack = Tracks [Tracks.Count-1 ] ;
                        CrrntTrackSP = CrrntTrack.GetComponent<SpriteRenderer> () ;
                    }
                }

                timerM =0 ;
                // Snapping to the target removes any overshoot from the last frame's timer step.
                InitPos = ToTarg.position ;
                transform.position = ToTarg.position ;
                var cell = ToTarg.parent.GetComponent<CellSC> () ;
                if (cell.Exit ) { //to exit block

                    // KeyB still set means the key has not been collected, so the exit only shows
                    // a message.
                    if (MazeGenSC.KeyB ) {
                        manager.ShowMssg ("Find the key to unlock"  ,2  ) ;

                    }else{

                        manager.GameOver (ToTarg.parent);
                    }
                    moving =false ;
                } else if (cell.Key ) { // to the key block

                    // moving stays true with the same target. The next cycle re-arrives here,
                    // finds no key, and calls KeepMoving.
                    MazeGenSC.KeyB =false ;
                    cell.Key =false ;
                    manager.UnlockExit () ;
                    if (MultiPl) {PlayerMult.SendKeyCollected () ; }
                    if (MyKeyIcon ) {
                       MyKeyIcon.color = Color.green ;
                    }
                }
                else{
                    if (!KeepMoving ( ) )  // if it cant keep moving
                     {
                        moving =false ;
                    }
                }

            }
        }
    }
}

/*
 * Runs a level's session around the generated maze: it sizes and places the camera when MazeGen
 * asks, keeps the elapsed-time clock, spawns Thriller hazards, shows messages and ads, and plays
 * the win sequence. GameOver freezes the clock and plays the end animation, and 0.3 s later
 * ShowGameover posts the final time. In multiplayer the clock starts stopped, progress is not
 * saved, Escape is ignored, and MultiPManager is told when the maze is ready and when the game
 * ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using System.Collections.Generic;

public class managerSC : MonoBehaviour
{
    public bool Mz3D;
    public Camera MainCam;
    public MazeGen MazeGenSc;
    public Animator PlayerAnim;
    public TextMeshProUGUI GmssgTxt; public GameObject GMssg;
    public Transform Player; public Text TimrTxt, lvlTxt, GoverTimerTxt;
    public Transform ExitShade;
    public Sprite[] Heroes;
    float MTimer; bool GoAnm; float GoTimer;
    public AudioSource KeyCollect, GameOveSFX;
    public GameObject GameOveMenu; bool GameOverBl;
    public Transform MainBtnTr;
    public GameObject MonsterPref; public Transform MonsterP;
    public GameObject FirePref,BFirePref;
    public AdmobSC admobsc; public Hint Hintsc;
    public bool RewAd;public RecreateMaze recMaze;
    public MultiPManager maultiPmanagerSc;
    public bool Sttime; bool MultPlyerlvl;
    public botPlayer3D BotplyrSc; public botPlayer3D BotplyrSc3D;
    public bool NoInternet;
    private void OnEnable()
    {
        if (!Mz3D)
        {
            Heroes = Resources.LoadAll<Sprite>("Heroes/Char1");
        }
        // A RecreateMaze reference marks a multiplayer level, and Sttime set here keeps the clock
        // stopped.
        if (recMaze)
        {
            MultPlyerlvl = true; Sttime = true;
        }
    }
    private void Start()
    {
        // The shown number is the levels cleared at the current difficulty plus one; e.g. lvl_2 at
        // 4 shows Lvl 5.
        int lvlNum = PlayerPrefs.GetInt("lvl_" + PlayerPrefs.GetInt("Diffc")) + 1;
        lvlTxt.text = "Lvl " + lvlNum + "";

        int choice = PlayerPrefs.GetInt("CharS");
        if (!Mz3D && choice > 0)
        {
            SpriteRenderer sr = Player.GetComponent<SpriteRenderer>(); sr.sprite = Heroes[choice]; sr.color = Color.white;
        }

    }
    public void SetupCam(int MAzeClmn)
    {
        float AngOfview = 0.5859375f;
        float OGSize = 2f * Camera.main.orthographicSize;
        // When MainCam is Camera.main the sizes cancel and InRatio is 1 / (2 * AngOfview), about
        // 0.853. Narrow screens then get size = columns / (2 * aspect) + 1, so 7 columns at aspect
        // 0.5 give 8; at aspect 0.5859375 or wider, 7 columns give about 6.97.
        float InRatio = MainCam.orthographicSize / (OGSize * AngOfview);
        float aspRatio = Camera.main.aspect;

        
        float diff = aspRatio - AngOfview;
        float Tratio = 1;
        if (diff < 0) { Tratio = AngOfview / aspRatio; }
        if(!MultPlyerlvl)
        {
            MainCam.orthographicSize = (MAzeClmn * InRatio * Tratio) + 1;
        }
        else
        {
            // Multiplayer adds 0.3 of a column of margin.
            MainCam.orthographicSize = ((MAzeClmn + 0.3f) * InRatio * Tratio) + 1;
        }


    }
    public void MazeGenCompleted()
    {
        if(MultPlyerlvl) { maultiPmanagerSc.SendMazeInfoToRoom(); maultiPmanagerSc.MazeGenCompleted(); }

    }
    public void AdjustCamPos(List<Transform> AllCellsLi, int Mzrow, int mzclmn, int lvlDiffclty)
    {
        // Height is picked by lvlDiffclty, so it must be 0 to 4; x centres on the middle cell,
        // e.g. 10 rows of 7 pick cell 5 * 7 + 3 = 38.
        float[] camHeights=new float[5] {17.2f,18.8f,21.93f,24.15f,27.46f };
        Transform middleCell = AllCellsLi[((Mzrow / 2) * mzclmn) + (mzclmn / 2)];
        MainCam.transform.position = new Vector3(middleCell.position.x,camHeights[lvlDiffclty], MainCam.transform.position.z);
    }
    public void UnlockExit()
    {
        ShowMssg("Key collected",2f);
        KeyCollect.Play();
        ExitShade.GetComponent<SpriteRenderer>().enabled = false;
        ExitShade.GetChild(0).GetComponent<SpriteRenderer>().enabled=true;
        MazeGenSc.KeyPref.GetComponent<Animator>().Play("KeyCollected");
    }
    public void ShowMssg(string mssgS,float len)
    {
        
        // Length is set before enabling so MeesageDis, whose OnEnable resets its timer, uses it;
        // if the message is already showing, only the text changes and its running timer carries
        // on.
        GMssg.GetComponent<MeesageDis>().MssgShowTime = len;
        GmssgTxt.text = mssgS;
        GMssg.SetActive(true);
    }
    public void ShowRewardAd()
    {
        // The ad object is looked up by name on each call and given this manager as a
        // back-reference; nothing happens if it is absent.
        GameObject adObj = GameObject.Find("AdmobSc");
        if (adObj!=null)
        {
            print("Show reward///");
            admobsc = adObj.GetComponent<AdmobSC>();
            admobsc.manager = this;
            admobsc.ShowRewardsVid();
        }
    }
    public void ShowInterAd()
    {
        GameObject adObj = GameObject.Find("AdmobSc");
        if (adObj != null)
        {
            admobsc = adObj.GetComponent<AdmobSC>();
            admobsc.manager = this;
            admobsc.ShowInterAd(true);
        }
    }
    public void ShowHintReward()
    {
        Hintsc.ShowSolHint();
    }
    private void GetTime()
    {
        // E.g. 125.7 s shows as 2m : 5s.
        int mins = (int)(MTimer / 60);
        int secs = (int)(MTimer % 60);
        TimrTxt.text = mins + "m : " + secs + "s";
    }
    public void GameOver(Transform exitTr)
    {
        if(!MultPlyerlvl)
        {
            // Single-player wins raise the level count for the current difficulty, which Start
            // shows on the next load.
            string lvlKey = "lvl_" + PlayerPrefs.GetInt("Diffc");
            PlayerPrefs.SetInt(lvlKey, PlayerPrefs.GetInt(lvlKey) + 1);
        }
        

        GameOveSFX.Play();
        PlayerAnim.transform.position = exitTr.GetComponent<CellSC>().CenterSP.transform.position;
        PlayerAnim.Play("EndAnimi");
        GoAnm = true;
        GameOverBl = true;
        MainBtnTr.GetComponent<BoxCollider2D>().enabled = false;
       if(BotplyrSc!=null)
        {
            BotplyrSc.MainPlyrWon();
        }
        else if(BotplyrSc3D!=null)
        {
            BotplyrSc3D.MainPlyrWon();
        }
    }
    private void ShowGameover()
    {
        int mins = (int)(MTimer / 60);
        int secs = (int)(MTimer % 60);
        GoverTimerTxt.text = mins + "m : " + secs + "s";
        GameOveMenu.SetActive(true);
        if(MultPlyerlvl)
        {
            maultiPmanagerSc.GameOverFun();
        }
    }

    public void ThrillerLvl()
    {
        CreateMonster();
    }
    void CreateMonster()
    {
        // Counts scale with half the columns, and Range excludes its max: 11 columns give 2 to 4
        // monsters and 2 to 7 of each fire.
        int halfClmns = (int)(MazeGenSc.Clmns * 0.5f); print(halfClmns);
       int monsterCount= UnityEngine.Random.Range(2, halfClmns);
        int fireCount = UnityEngine.Random.Range(2, 3 + halfClmns);
        int blueFireCount= UnityEngine.Random.Range(2, 3 + halfClmns);
        for (int i=0;i< monsterCount;i++)
        {
            GameObject MonsterOj = Instantiate(MonsterPref, MonsterP);
            // Enabling first runs MonsterSC.OnEnable, so its cell list is set before StartMonster
            // reads it.
            MonsterOj.GetComponent<MonsterSC>().enabled = true;
            MonsterOj.GetComponent<MonsterSC>().StartMonster();
        }
        for (int i = 0; i < fireCount; i++)
        {
            GameObject FireOj = Instantiate(FirePref, MonsterP);
            FireOj.GetComponent<FireSC>().enabled = true;
        }
            for (int i = 0; i < blueFireCount; i++)
        {
            GameObject FireOj = Instantiate(BFirePref, MonsterP);
            FireOj.GetComponent<FireSC>().enabled = true;
        }
    }
    public void StopTImer() { Sttime = true; }
    private void Update()
    {
        // RewAd is polled here; clearing it first makes each set show the hint once.
        if (RewAd)
        {
            RewAd = false;
            ShowHintReward();
        }
        // The clock runs until GameOver or StopTImer; in multiplayer it starts stopped.
        if (!GameOverBl&!Sttime)
        {
            MTimer += Time.deltaTime;
            GetTime();
        }
        if (GoAnm)
        {
            GoTimer += Time.deltaTime;
            if (GoTimer > 0.3f) { GoTimer = 0; GoAnm = false;ShowGameover(); }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(!MultPlyerlvl)
            {
                SceneManager.LoadScene(0);
            }
        }

    }
}

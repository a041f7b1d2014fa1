/*
 * Runs the 3D maze game flow for one scene. Start picks the level from PlayerPrefs, taking the
 * chosen level unless it is above the highest reached. It can instantiate that level's prefab,
 * whose LvlEnvSC then calls MazesStt and SolCamPos. EnterExit drives each maze: entering starts
 * the timer and a speed ramp, and leaving with the key calls MazeCompleted. That method advances
 * MazeCompletedI, saves the checkpoint, moves the solution camera and resets the per-maze coin
 * count. Update runs several frame-timed transitions side by side: the delayed interstitial ad,
 * the speed lerp, the maze clock, the end-of-levels message and the camera move to the top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Manager3D : MonoBehaviour
{
    public Text TestTxt;
    float MTimer;
    public bool StTime;
    public Text TimerTxt;
    public GameObject MainBtns;
    public PlayerContro3D PlayerControl;
    public GameObject GoverDialog;
    public AdDialog AdsDialog;
    public int MazeCount;
    public int MazeCompletedI;
    public AudioSource CoinSFX;
    public bool KeyCollectedB;
    public MessageDis Gmessage;
    public Text CoinTxt;
    int coinCount;
    int MaxCoins;
    /// <summary>
    /// One entry per child of CoinsP, in sibling order, holding that maze's coin count and indexed
    /// by MazeCompletedI.
    /// </summary>
    List<int> CoinsLvlLst = new List<int>();
    public int LoadLvl;
    public bool LoadLvlBool;
    public LvlEnvSC lvlEnvSc;
    public GameObject KeyIcon;
    public GameObject MazeSolvedDlog;
    public Camera PlyerCam;
    Transform PlyerCamTr;
    bool IncSpd;
    float TmrSp;
    float IntoSpd, InitSpd;
    public GameObject MainLight;
    public PlayerContro3D ContrBtnSC;
    public Transform Player;
    public Transform ClipShade;
    public CAmControl3D camCtrl;
    Transform MazesP;
    public Camera SolCam;
    public PlayerSCMulti PlayerMult;
    public bool MultiPl;
    public bool Mz3DMulGen;
    public Text GoverTimerTxtMult;
    public GameObject GameOveMenuMult;
    public MultiPManager maultiPmanagerSc;
    public int MultiMzColor;
    public AdmobSC admobsc;
    public bool RewAd;
    public Text ProdATxt, ProdBTxt, ProdCTxt, ProdAdsTxt;
    public Text ProdBPerc, ProdCPerc;
    public GameObject ExitDialog;
    public LoadLvlManager loadLvlManager;
    public MusicManager musicManager;
    public AudioSource BtnClick, EnterMzFx, KeyFx, TonxtLvlFx;
    public GameObject Loading, FinishLvlsFX, EndLvlsMssg;
    bool EndLvlsBl;
    GameObject FindKeyMssg;
    public Transform UiCanvas;
    int min, sec;
    string secS;
    bool MoveCam;
    float CamTmr;
    Vector3 camInitpos;
    Vector3 camToppos;
    Vector3 camTopRot;
    Vector3 camInitRot;

    // Start is called before the first frame update
    void Start()
    {
        PlyerCamTr = PlyerCam.transform;
        // LoadLvl takes the smaller of the two stored levels; for example, a chosen level of 5
        // with 3 reached loads 3.
        if (PlayerPrefs.GetInt("Spesficlvl") < PlayerPrefs.GetInt("lvlReached"))
            LoadLvl = PlayerPrefs.GetInt("Spesficlvl");
        else
            LoadLvl = PlayerPrefs.GetInt("lvlReached");

        // The key hint appears only on level 0 once TutInit is nonzero.
        if (LoadLvl == 0 && PlayerPrefs.GetInt("TutInit") != 0)
            FindKeyMssg = Instantiate(Resources.Load("Extras/KeyMssg"), UiCanvas) as GameObject;

        if (LoadLvlBool)
        {
            // Level prefabs are named by their 1-based number under Resources/EnvPrefs, so LoadLvl
            // 0 loads "EnvPrefs/1".
            GameObject newLvl = Instantiate(Resources.Load("EnvPrefs/" + (LoadLvl + 1))) as GameObject;
            lvlEnvSc = newLvl.GetComponent<LvlEnvSC>();
            GetCoins();
        }
        if (musicManager)
            musicManager.ChangeMusic(LoadLvl);
        if (Mz3DMulGen)
            Player.GetComponent<RayCast>().CmRyB = false;
    }

    float deltaTime;

    public void MultiActiv(PlayerSCMulti PlMsc)
    {
        MultiPl = true;
        PlayerMult = PlMsc;
        PlayerControl.MutiP = true;
    }

    public void SendToMulti(int Stopd, int toAng)
    {
        if (MultiPl)
        {
            PlayerMult.SendInfo(Player, Stopd, toAng);
        }
    }

    public void ShowRewardAd()
    {
        // The ad object is looked up by name on every call, and nothing happens if it is absent.
        // The back-reference is set before showing so the ad script can reach this manager.
        GameObject adObj = GameObject.Find("AdmobSc");
        if (adObj != null)
        {
            print("Show reward///");
            admobsc = adObj.GetComponent<AdmobSC>();
            admobsc.manager3D = this;
            admobsc.ShowRewardsVid();
        }
    }
    public void ShowInterAd()
    {
        GameObject adObj = GameObject.Find("AdmobSc");
        if (adObj != null)
        {
            admobsc = adObj.GetComponent<AdmobSC>();
            admobsc.manager3D = this;
            admobsc.ShowInterAd(true);
        }
    }

    public void GetCoins()
    {
        // Each child of CoinsP is read as one maze's coin set, and its child count is that maze's
        // coin total.
        foreach (Transform cmSet in lvlEnvSc.CoinsP)
        {
            CoinsLvlLst.Add(cmSet.childCount);
        }
        // If there is no entry for the current maze, MaxCoins keeps its previous value.
        if (CoinsLvlLst.Count > MazeCompletedI)
            MaxCoins = CoinsLvlLst[MazeCompletedI];
        CoinTxt.text = "0/" + MaxCoins;
    }

    public void MazesStt(Transform mazeP, LvlEnvSC mzlvlscc)
    {
        MazesP = mazeP;
        MazeCount = mazeP.childCount;
        // An already registered environment is kept, so the one set by Start or OnEnable wins.
        if (!lvlEnvSc)
            lvlEnvSc = mzlvlscc;

        SolCamPos();
    }
    public void ChangeStoreCurrency(string prda, string prdb, string prdc,string prdads)
    {
        ProdATxt.text = "$" + prda;
        ProdBTxt.text = "$" + prdb;
        ProdCTxt.text = "$" + prdc;
        ProdAdsTxt.text = "$"+prdads;

        // Parsing uses float.TryParse, which follows the current culture; if any of the three
        // prices fails to parse, the discount labels are left unchanged.
        float cmA, cmB, cmC;
        bool tr1 = float.TryParse(prda, out cmA);
        bool tr2 = float.TryParse(prdb, out cmB);
        bool tr3 = float.TryParse(prdc, out cmC);

        if (tr1 && tr2 && tr3)
        {
            // A's price is taken as 400 coins' worth. Example: A=4 gives 0.01 per coin, so B=8
            // against 1000 coins gives 1-8/10=0.2, shown as "20% off"; CeilToInt rounds partial
            // percents up.
            float pricePerCoin = cmA / 400;
            ProdBPerc.text = Mathf.CeilToInt((1 - (cmB / (pricePerCoin * 1000))) * 100) + "% off";
            ProdCPerc.text = Mathf.CeilToInt((1 - (cmC / (pricePerCoin * 1600))) * 100) + "% off";
        }
    }

    public void SolCamPos()
    {
        if (!MazesP)
            return;

        // MazeCompletedI must be below MazesP.childCount here, since it indexes the next maze. The
        // camera hovers SolCamSttng.y above that maze, with SolCamSttng.x as its orthographic
        // size.
        Vector3 mazePos = MazesP.GetChild(MazeCompletedI).position;
        SolCam.transform.position = new Vector3(mazePos.x, mazePos.y + lvlEnvSc.SolCamSttng.y, mazePos.z);
        SolCam.orthographicSize = lvlEnvSc.SolCamSttng.x;
        ChangeMzlayers();
        // When per-maze yaws are given, the list needs an entry for every maze index; the camera
        // looks straight down (x = 90).
        if (lvlEnvSc.SolCamYRot.Count > 0)
        {
            SolCam.transform.eulerAngles = new Vector3(90, lvlEnvSc.SolCamYRot[MazeCompletedI], 0);
        } 
    }

    public void ChangeMzlayers()
    {
        foreach (Transform Maz in MazesP)
        {
            // Only the current maze is put on layer 9; every other maze goes back to the Default
            // layer 0.
            if (Maz.GetSiblingIndex() != MazeCompletedI)
                Maz.gameObject.layer = 0;
            else
                Maz.gameObject.layer = 9;
        }
    }

    public void Test(string testSt)
    {
        TestTxt.text = testSt;
    }
    public void EnterExit(bool Enterb)
    {
        // Entering records the current speed and ramps it to 1 in Update. Leaving with the key
        // stops and clears the clock and ramps the speed to 1.5 instead.
        if (Enterb)
        {
            StTime = true;
            if (!Mz3DMulGen)
                EnterMzFx.Play();
            InitSpd = PlayerControl.IncSpd;
            IncSpd = true;
            IntoSpd = 1;
        }
        else
        {
            if (KeyCollectedB)
            {
                KeyCollectedB = false;
                StTime = false;
                MTimer = 0;
                MazeCompleted();
                InitSpd = PlayerControl.IncSpd;
                IncSpd = true;
                IntoSpd = 1.5f;
            }
            else
                ShowMssg("Collect Key to Unlock the Maze", 3, true, 0);
        }
    }

    public void ToNextLvl(Transform toNxlvlTr)
    {

        // The checkpoint is cleared only when playing the frontier level, matching where
        // MazeCompleted saves it.
        if (PlayerPrefs.GetInt("Spesficlvl") == PlayerPrefs.GetInt("lvlReached"))
            PlayerPrefs.SetInt("CheckPoint", 0);

        // While TutInit is below 2, the tutorial is marked as done and a load follows without
        // changing the stored levels.
        if (PlayerPrefs.GetInt("TutInit") < 2)
        {
            Loading.SetActive(true);
            PlayerPrefs.SetInt("TutInit", 2);
            loadLvlManager.LoadLvl();
        }
        else
        {
            int curentlvl = PlayerPrefs.GetInt("lvlReached");
            int currentSpesfic = PlayerPrefs.GetInt("Spesficlvl");

            // On the frontier below MaxLvls, both levels advance. When replaying an earlier level,
            // only the chosen level moves; for example, reached 4 and chosen 2 becomes chosen 3.
            if (currentSpesfic == curentlvl && curentlvl < PlayerPrefs.GetInt("MaxLvls"))
            {
                PlayerPrefs.SetInt("lvlReached", curentlvl + 1);
                PlayerPrefs.SetInt("Spesficlvl", curentlvl + 1);
            }
            else if (currentSpesfic < curentlvl)
            {
                PlayerPrefs.SetInt("Spesficlvl", currentSpesfic + 1);
            }
            // Compares the chosen level read before the increment. Reaching MaxLvls through this
            // call still loads that level, and the finish effect shows only when already on it.
            if (currentSpesfic != PlayerPrefs.GetInt("MaxLvls"))
            {
                Loading.SetActive(true);
                loadLvlManager.LoadLvl();
            }
            else
            {
                // The finish effect is moved under the given transform at its local origin, and
                // EndLvlsBl starts the message countdown in Update.
                FinishLvlsFX.transform.SetParent(toNxlvlTr);
                FinishLvlsFX.transform.localPosition = Vector3.zero;
                FinishLvlsFX.SetActive(true);
                EndLvlsBl = true;
                
            }
        }
    } 

    public void ShowMssg(string Mssgtxt, float Perd, bool ShowPic, int sidPicIndx)
    {
        // Text and duration must be set before activation, because MessageDis copies the text in
        // OnEnable. A picture request turns on only the indexed child and does not clear the
        // others.
        Gmessage.MssgTxtS = Mssgtxt;
        Gmessage.MssgShowTime = Perd;
        if (ShowPic)
        {
            Gmessage.SidePics.GetChild(sidPicIndx).gameObject.SetActive(true);
        }
        else
        {
            foreach (Transform child in Gmessage.SidePics)
            {
                child.gameObject.SetActive(false);
            }
        }
        Gmessage.gameObject.SetActive(true);
    }

    public void MazeCompleted()
    {
        // MazeCompletedI counts the finished mazes and also serves as the index of the next maze.
        MazeCompletedI++;
        if (!Mz3DMulGen)
            lvlEnvSc.MazCompleted();
        // After the last maze, multiplayer shows game over and single player shows the solved
        // dialog. Otherwise the checkpoint is saved and the next maze is prepared.
        if (MazeCompletedI >= MazeCount)
        {
            if (Mz3DMulGen)
                ShowGameoverMultiplayer();
            else
                ShowMzSolvedDialog();
        }
        else
        {
            if (PlayerPrefs.GetInt("Spesficlvl") == PlayerPrefs.GetInt("lvlReached"))
                PlayerPrefs.SetInt("CheckPoint",MazeCompletedI);
            SolCamPos();
            KeyIcon.SetActive(false);
            ShowMzSolvedDialog();
            // This starts a 4-second countdown in Update that ends in an interstitial ad.
            MzAds = true;

            if (CoinsLvlLst.Count > MazeCompletedI)
                MaxCoins = CoinsLvlLst[MazeCompletedI];
            // Only the per-maze count resets; the persistent "Coins" total in CoinColected is
            // kept.
            coinCount = 0;
            CoinTxt.text = coinCount + "/" + MaxCoins;
        }
    }

    void ShowMzSolvedDialog()
    {
        MazeSolvedDlog.SetActive(true);
        MazeSolvedDlog.GetComponent<MazeSolvedSC>().StartAnimi(coinCount, MaxCoins);
    }

    public void CoinColected()
    {
        coinCount++;
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 1);
        CoinTxt.text = coinCount + "/" + MaxCoins;
    }

    public void KeyCollected()
    {
        KeyCollectedB = true;
        KeyIcon.SetActive(true);

        if (MultiPl)
            PlayerMult.SendKeyCollected();
    }

    void UpdateTime()
    {
        // The integer division and remainder split the seconds; for example, 125.7 s gives 2 and
        // 5, shown as "2m: 05s".
        min = (int)MTimer / 60;
        sec = (int)MTimer % 60;
         secS = ""+sec;
        if (sec < 10)
            secS = "0"+sec;
        TimerTxt.text = min + "m: "+secS+"s";
    }
    void ShowGameoverMultiplayer()
    {
        GoverTimerTxtMult.text = TimerTxt.text;
        print(MTimer);
        GameOveMenuMult.SetActive(true);
        if (Mz3DMulGen)
            maultiPmanagerSc.GameOverFun();
    }
    public void MoveCamtoTop(Vector3 newTpPos, Vector3 newTpRot)
    {
        camToppos = newTpPos;
        camTopRot = newTpRot;
        // The start pose is captured so that Update can lerp from it to the target over one
        // second. The control button is released so that no input stays held during the move.
        camInitpos = PlyerCamTr.position;
        camInitRot = PlyerCamTr.eulerAngles;
        MainBtns.SetActive(false);
        ContrBtnSC.OnMouseUp();   
        MoveCam = true;
    }
    bool MzAds;
    float AdTmr;
    void Update()
    {
        if (MzAds)
        {
            AdTmr += Time.deltaTime;
            if (AdTmr >= 4)
            {
                AdTmr = 0;
                MzAds = false;
                ShowInterAd();
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitDialog.gameObject.SetActive(true);
        }
        // One frame after RewAd is set, the solution camera is shown and the flag is cleared.
        if (RewAd)
        {
            RewAd = false;
            SolCam.gameObject.SetActive(true);
        }
        if (IncSpd)
        {
            // TmrSp grows at half the frame time, so each speed ramp takes two seconds; the stored
            // speeds are re-captured on every EnterExit.
            TmrSp += Time.deltaTime * 0.5f;
            PlayerControl.IncSpd = Mathf.Lerp(InitSpd, IntoSpd, TmrSp);
            if (TmrSp >= 1)
            {
                TmrSp = 0;
                IncSpd = false;
            }
        }
        if (StTime)
        {
            MTimer += Time.deltaTime;
            UpdateTime();
        }
        else if (EndLvlsBl)
        {
            ETmr += Time.deltaTime;
            if (ETmr > 2.5f)
            {
                EndLvlsBl = false;
                ETmr = 0;
                EndLvlsMssg.SetActive(true);
            }
        }

        if (MoveCam)
        {
            CamTmr += Time.deltaTime;
            // Vector3.Lerp clamps CamTmr to 1, and the euler angles are lerped component by
            // component.
            PlyerCamTr.position = Vector3.Lerp(camInitpos, camToppos, CamTmr);
            PlyerCamTr.eulerAngles = Vector3.Lerp(camInitRot, camTopRot, CamTmr);
            if(CamTmr>=1)
            {
                MoveCam = false;
                CamTmr = 0;
                MainBtns.SetActive(false);
                // On arrival, camera control is enabled and the player's RayCast is told via
                // CamStratPo.
                camCtrl.gameObject.SetActive(true);
                Player.GetComponent<RayCast>().CamStratPo();
            }
        }
    }
    float ETmr;
}

/*
 * Runs one maze race match, either against a remote opponent over Photon or against a local bot.
 * When alone in the room, this client generates the maze, then publishes its cell records, exit,
 * key and solution paths as room custom properties; a joining client reads those properties in
 * Start and rebuilds the same maze. While waiting, Update counts toward a random limit, and if no
 * opponent joins in time it disconnects and switches to the bot. Match start, key pickups and game
 * over pass between players through the local PlayerSCMulti, and in 2D mazes the enemy player
 * blinks between visible and invisible on timers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using ExitGames.Client;

public class MultiPManager : Photon.PunBehaviour
{
	public bool Mz3D;
	
	public bool Bot;
	public managerSC manager;
	public Manager3D manager3d;
	public  GameObject playerPrefab;
	public MazeGen MazegenSC;
	/// <summary>
	/// Room property table built by SendMazeInfoToRoom; Start on the joining client reads the same
	/// keys back.
	/// </summary>
	public ExitGames.Client.Photon.Hashtable MazeHash;
	public RecreateMaze recMazeSc;
	bool mazeInfoSeen;	
	public Transform Myplayer;
	public PlayerSCMulti MyPhotonplayerSC;
	public Transform StartPosA;
	/// <summary>
	/// Cell positions from room property "P1", set only on the joining client; entry k pairs with
	/// entry k of the float array "P2".
	/// </summary>
	Vector3[] Mzinfo;
	public Transform StartPos;
	public Transform StartPosB;
	public GameObject YouWin;
	public GameObject YouLose;
	public MainBtn MainBtnSc;

	public GameObject WaitingObj;

	bool GameStartedSent;

	public Transform BarMyKey;
	public Transform BarOtherKey;
	public Transform BarMyIcon;
	public Transform BarOtherIcon;
	public Transform ExitShade;

	public Transform ExitDialog;

	public botPlayer3D botPlyrSC;
	public botPlayer3D botPlyrSC3D;

	public Text TimerTxt;

	public Text Invispoint;
	public GameObject EnmylPlyer;
	public bool EnmInvis;
	/// <summary>
	/// Difficulty from PlayerPrefs "Diffc" on the creator or from room property "Diff" on the
	/// joiner; it stretches the invisibility intervals.
	/// </summary>
	int lvlDiffcty;

	public GameObject InvisDialogOb;

	/// <summary>
	/// Bot maze size chosen by DiffToRwClmns.
	/// </summary>
	int RwGen;
	int ClGen;
	

	public Text ConnecTxt;
	public GameObject TotwinsGO;
	public Text TotwinsTxt;

	public Text RoomNameTxt;
	bool GameOverBl;

	public Slider ProgresS;
	public AudioSource EnemKeyPikSFX;

	public GameObject MaleP;
	public GameObject FemaleP;

	public List<GameObject> ProgBarItems = new List<GameObject>();

	public AutoMzManager automzManager;

	/// <summary>
	/// World positions of solution and key path cells, appended by Getv3Sol or Getv3SolIsmaster and
	/// never cleared here.
	/// </summary>
	public List<Vector3> SolV = new List<Vector3>();
	public List<Vector3> KeySolV = new List<Vector3>();
	/// <summary>
	/// Cell indices read from room properties "Sli" and "Ksl".
	/// </summary>
	List<int> MazeSol = new List<int>();
	List<int> KeySol = new List<int>();
	public int SecondPlFM;
	/// <summary>
	/// Limits InvisDialog to one attempt per scene.
	/// </summary>
	bool InvisMssg;
	// Use this for initialization
	void OnEnable()
	{
		// A stored flag of 1 starts a bot match directly. OnEnable runs before Start, so Bot is
		// already true when Start checks it.
		if(PlayerPrefs.GetInt("JoinedRmBt") == 1)
		{
			DiscconnectFromPhotonBotlvl();
			if(Mz3D)
			{
			botPlyrSC3D.gameObject.SetActive(true);
			}
			else
			{
				botPlyrSC.gameObject.SetActive(true);
			}
		}

		// The wait timer in Update only runs when the room was created here, not joined and not a
		// bot match; when it runs out, the match switches to the bot.
		if(PlayerPrefs.GetInt("ListJoin") == 0 && !Bot)
		{
			waiting = true;
		}
	}
	void Start () 
	{

		// A pending coin charge is applied once, clamped at zero, then cleared. For example, 30
		// coins with 50 pending leaves 0.
		if(PlayerPrefs.GetInt("DedctCoins") > 0)
		{
			
			int coins = PlayerPrefs.GetInt("Coins") - PlayerPrefs.GetInt("DedctCoins");
			if(coins<0)
			{
				coins = 0;
			}
			PlayerPrefs.SetInt("Coins",coins);
			PlayerPrefs.SetInt("DedctCoins",0);
		}

		// Bot match: the maze size comes from the bot difficulty. The early return also skips
		// SetTbarChar.
		if(Bot == true)
		{
			DiffToRwClmns(PlayerPrefs.GetInt("DiffcBt"));
			MazegenSC.Botlvl = true;
			MazegenSC.Clmns = ClGen;
			MazegenSC.Rows = RwGen;
			MazegenSC.enabled = true;
			return;
		}
		else
		{
			// The integer overload gives a whole number of seconds from 61 to 77.
			waitLimit = Random.Range(61,78);
			if (!PhotonNetwork.connected)
			{
				SceneManager.LoadScene("IntroMultiPlayer");
				return;
			}

			// Alone in the room means this client creates the maze, so it shows the waiting panel
			// and enables generation.
			if(PhotonNetwork.room.PlayerCount == 1)
			{
				WaitingObj.SetActive(true);
				MainBtnSc.gameObject.SetActive(false);
				MazegenSC.enabled = true;
				RoomNameTxt.text = "Room name: "+PhotonNetwork.room.Name;
			}
			else
			{

				// These casts need every key written by SendMazeInfoToRoom to be present with the
				// same type.
				Mzinfo = (Vector3[])PhotonNetwork.room.CustomProperties["P1"];
				float[] w = (float[])PhotonNetwork.room.CustomProperties["P2"];
				int exitCell = (int)PhotonNetwork.room.CustomProperties["Ex"];
				int clmn = (int)PhotonNetwork.room.CustomProperties["Cl"];
				int rw = (int)PhotonNetwork.room.CustomProperties["Rw"];
				int kyindx = (int)PhotonNetwork.room.CustomProperties["Ky"];

				int mzColor = (int)PhotonNetwork.room.CustomProperties["Clr"];
				int fm = (int)PhotonNetwork.room.CustomProperties["FM"];
				bool kybl = (bool)PhotonNetwork.room.CustomProperties["Kybl"];
				int dffct = (int)PhotonNetwork.room.CustomProperties["Diff"];

				MazeSol.AddRange((int[])PhotonNetwork.room.CustomProperties["Sli"]);
				KeySol.AddRange((int[])PhotonNetwork.room.CustomProperties["Ksl"]);

				lvlDiffcty = dffct;
			
				// This is the reverse of the split in SendMazeInfoToRoom, so "P1" and "P2" must
				// have equal lengths.
				List<Vector4> mazeRec = new List<Vector4>();

				for(int k=0; k<Mzinfo.Length; k++)
				{
				mazeRec.Add(new Vector4(Mzinfo[k].x,Mzinfo[k].y,Mzinfo[k].z,w[k]));
				}

				recMazeSc.MazeRecL = mazeRec;
				recMazeSc.MazeRec(exitCell,rw,clmn,kyindx,kybl,dffct,mzColor,fm);
			}
		}
		
		
		
		SetTbarChar();
	}

	/// <summary>
	/// Joining-client version: it maps the received indices to cell centres, which needs the cells
	/// built by MazeRec first.
	/// </summary>
	void Getv3Sol()
	{
		for(int q=0; q<MazeSol.Count; q++)
		{
			SolV.Add(recMazeSc.AllCells[MazeSol[q]].GetComponent<CellSC>().CenterSP.transform.position);
		}

		for(int r=0; r<KeySol.Count; r++)
		{
			KeySolV.Add(recMazeSc.AllCells[KeySol[r]].GetComponent<CellSC>().CenterSP.transform.position);
		}
	}

	/// <summary>
	/// Creator version: the key path is the AllPaths entry at KeypathIdx, the same list that is
	/// published as "Ksl".
	/// </summary>
	void Getv3SolIsmaster()
	{
		for(int e=0; e<MazegenSC.SolutionIndx.Count; e++)
		{
			SolV.Add(MazegenSC.AllCellsLi[MazegenSC.SolutionIndx[e]].GetComponent<CellSC>().CenterSP.transform.position);
		}

		List<int> keypath = MazegenSC.AllPaths[MazegenSC.KeypathIdx];
		for(int t =0; t<keypath.Count; t++)
		{
			KeySolV.Add(MazegenSC.AllCellsLi[keypath[t]].GetComponent<CellSC>().CenterSP.transform.position);
		}
	}

	/// <summary>
	/// Any level above 3 or below 0 falls to the largest size, 32 by 20. Level 2 gives 22 rows and
	/// 14 columns.
	/// </summary>
	void	DiffToRwClmns(int lvl)
	{
		if(lvl == 0)
		{
			RwGen = 13;
			ClGen = 8;
		}
		else if(lvl == 1)
		{
			RwGen = 16;
			ClGen = 10;
		}
		else if(lvl == 2)
		{
			RwGen = 22;
			ClGen = 14;
		}
		else if(lvl == 3)
		{
			RwGen = 26;
			ClGen = 16;
		}
		else
		{
			RwGen = 32;
			ClGen = 20;
		}
	}

	void SetTbarChar()
	{

	int choice = PlayerPrefs.GetInt("CharS");
		// A choice of 0 keeps the default bar icon; any other choice indexes manager.Heroes.
		if(choice > 0)
		{
			BarMyIcon.GetComponent<Image>().sprite = manager.Heroes[choice];
		}
	}

	public void PlayEnemKeySFX()
	{
		EnemKeyPikSFX.Play();
	}

	public void StartGame()
	{
		// Only the joining client, with two players present, sends the start. GameStartedSent
		// makes it happen once, and the solution positions are built first.
		if(MyPhotonplayerSC != null && GameStartedSent == false)
		{
		
		if(PhotonNetwork.room.PlayerCount>1 && !PhotonNetwork.isMasterClient)
			{
				Getv3Sol();
				GameStartedSent = true;
				MyPhotonplayerSC.SendStartMatch();
			}
		}

	}

	/// <summary>
	/// Also called when the wait timer switches to the bot, so the match starts with no remote
	/// signal.
	/// </summary>
	public void StartGameRecieved()
	{
		WaitingObj.SetActive(false);
		if(Mz3D)
		{
			manager3d.EnterExit(true);
		}
		else
		{
		manager.Sttime = false;
		}
	}

	
    void OnJoinedRoom()
    {
        // We're in a room. Spawn a character for the local player.
        if (playerPrefab == null) {
            Debug.LogError("<Color=Red><b>Missing</b></Color> playerPrefab Reference. Please set it up in GameObject 'Game Manager'", this);
        }
        else
        {
           
            // With integer ranges, x is 0 to 4 and y is always 2.
            PhotonNetwork.Instantiate(this.playerPrefab.name, new Vector3(Random.Range(0,5),Random.Range(2,3), 0f), Quaternion.identity, 0);
            
        }
    }
	/// <summary>
	/// Needs at least three entries: item 1 is hidden, and items 0 and 2 are shown.
	/// </summary>
	public void ChangeProgressBarS()
	{
		ProgBarItems[0].SetActive(true);
		ProgBarItems[1].SetActive(false);
		ProgBarItems[2].SetActive(true);
	}

	public void SetToBar(Sprite Spother)
	{
		BarOtherIcon.GetComponent<Image>().color = Color.white;		
		BarOtherIcon.GetComponent<Image>().sprite = Spother;
	}

	public void GameOverFun()
	{
		// Increments the persisted win total once per won match; a loss notice that has already
		// arrived means the match was lost.
		if(YouLose.activeSelf != true)
			PlayerPrefs.SetInt("Twn",PlayerPrefs.GetInt("Twn")+1);	
		TotwinsTxt.text = "Total Wins: "+ PlayerPrefs.GetInt("Twn");
		TotwinsGO.SetActive(true);
		GameOverBl = true;
		GoVisible();	
		if(Bot == false)
		{
			// A loss notice that has already arrived takes precedence; YouWin is not shown over
			// it, and no game over is sent.
			if(YouLose.activeSelf != true)
			{
				YouWin.SetActive(true);
				MyPhotonplayerSC.SendGameOver();
			}
		}
		else
		{
			// In a 2D bot match, nothing beyond the shared steps above is stopped here.
			if(Mz3D)
			{
				manager3d.ContrBtnSC.OnMouseUp();
				manager3d.StTime = false;
				manager.StopTImer();
				botPlyrSC3D.StopPlayer();
			}
		}
	}

	/// <summary>
	/// This is the loss path: the win total is displayed but not incremented.
	/// </summary>
	public void RecievedGameoVer()
	{
		GameOverBl = true;
		GoVisible();	
		TotwinsTxt.text = "Total Wins: "+ PlayerPrefs.GetInt("Twn");
		TotwinsGO.SetActive(true);
		YouLose.SetActive(true);
		

		if(Mz3D)
		{
			manager3d.ContrBtnSC.OnMouseUp();
			manager3d.StTime = false;
			if(manager3d.ContrBtnSC.SwipeArea)
			{
				manager3d.ContrBtnSC.SwipeArea.SetActive(false);
			}
			if(manager3d.ContrBtnSC.Walkbtn)
			{
				manager3d.ContrBtnSC.Walkbtn.SetActive(false);
			}
		}
		else
		{
		// The 2D exit shade's own renderer is hidden and its first child's renderer is shown
		// instead.
		ExitShade.GetComponent<SpriteRenderer>().enabled = false;
		ExitShade.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;

		MainBtnSc.gameObject.SetActive(false);
		Myplayer.GetComponent<PlayerSC>().StopPlayer();
		manager.StopTImer();
		}
	}

	public void KeyCOllectedRecieved(bool isminPhoton)
	{
		// True marks the local player's key; otherwise the enemy is revealed and its bar key turns
		// green.
		if(isminPhoton)
		{
		BarMyKey.GetComponent<Image>().color = Color.green;
		}
		else
		{
	
		GoVisible();
		BarOtherKey.GetComponent<Image>().color = Color.green;
		manager.ShowMssg("Opponent collected key",2);
		}
	}

	void OnPhotonCustomRoomPropertiesChanged()
	{
		// mazeInfoSeen makes this run once after a second player is in the room; Mzinfo is only set
		// on the joining client.
		if(PhotonNetwork.room.PlayerCount > 1 && mazeInfoSeen==false)
		{
			if(Mzinfo.Length>0)
			{
			mazeInfoSeen=true;
			print("Instan-----18");
			}			
		}
	}

	public void LeaveScene()
	{
		 // For network matches, the scene loads in OnLeftRoom after leaving; a bot match loads it
		 // at once.
		 manager.ShowInterAd();
		 if(!Bot)
		 {
		PhotonNetwork.LeaveRoom(true);
		 }
		 else
		 {
			 SceneManager.LoadScene("IntroMultiPlayer");
		 }	
	}

	void OnLeftRoom()
	{
		if(!Bot)
		{
		SceneManager.LoadScene("IntroMultiPlayer");
		}
	}
	

	
	public void MazeGenCompleted()
	{
		 // The start cell is index Clmns/2, so 10 columns gives cell 5. In 2D, StartPos is placed
		 // one unit below it.
		 Vector3 startposP = MazegenSC.AllCellsLi[MazegenSC.Clmns / 2].position;
         if (Mz3D == false)
        {
            StartPos.position = new Vector3(startposP.x, startposP.y - 1, startposP.z);
        }
        
        SetPlayerInitPos();
		Getv3SolIsmaster();

	}

	public void SetPlayerInitPos()
	{
		// In 3D the master goes to StartPosB and the joiner to StartPosA; in a bot match the local
		// player uses StartPosB. In 2D the local player always uses StartPosA.
		if(Mz3D == true)
		{
			if(PhotonNetwork.isMasterClient)
			{			
				Myplayer.position = StartPosB.position;
				automzManager.AdjustPlayerCam();
			}
			else
			{
                if (Bot == true)
                {
                    Myplayer.position = StartPosB.position;
                }
                else
                {
                    Myplayer.position = StartPosA.position;
                    automzManager.AdjustPlayerCam();
                }
				
			}
		}
		else
		{
			Myplayer.position = StartPosA.position;
		}
	
		
		// In a bot match, the bot for the current maze type starts as soon as positions are set.
		if(Bot)
		{
            if (Mz3D == true)
            {
                manager3d.EnterExit(true);
            }
            
			if(Mz3D)
			{
			botPlyrSC3D.StartBot();
			}
			else
			{
			botPlyrSC.StartBot();
			}
		}

	}


	public void SendMazeInfoToRoom()
	{
		if(Bot)
		{
			return;		
		}

		// Publishes only while alone in the room, i.e. from the creator. The exit cell is the last
		// solution index, and the colour stays 0 in 2D.
		if(PhotonNetwork.room.PlayerCount == 1)
		{	
		List<Vector4> mazeRec= MazegenSC.MazeRec;
		
		Vector3[] Maz = new Vector3[mazeRec.Count];
		int exitCell = MazegenSC.SolutionIndx[MazegenSC.SolutionIndx.Count-1];
		int clmn = MazegenSC.Clmns;
		int rw = MazegenSC.Rows;
		int kyindx = MazegenSC.KeyCllIndx;
		int fm = PlayerPrefs.GetInt("CharS");
		bool kybl = MazegenSC.KeyB;
		int dffct = PlayerPrefs.GetInt("Diffc");
		lvlDiffcty = dffct;

		int mzColor = 0;
		if(Mz3D == true)
		{
			mzColor = manager3d.MultiMzColor;
		}
		
		
		float[] w = new float[mazeRec.Count];
		int[] sol = MazegenSC.SolutionIndx.ToArray();	
		int[] keypath = MazegenSC.AllPaths[MazegenSC.KeypathIdx].ToArray();

		// Vector4 records are split into a Vector3 array and a float array for the room
		// properties.
		for(int i=0; i<mazeRec.Count; i++)
		{		
			Maz[i] = new Vector3(mazeRec[i].x,mazeRec[i].y,mazeRec[i].z);
			w[i] = mazeRec[i].w;
		}

		MazeHash = new ExitGames.Client.Photon.Hashtable(){{"P1",Maz},{"P2",w},{"Ex",exitCell},{"Cl", clmn},{ "Rw", rw}, { "Ky", kyindx}, {"Kybl", kybl}, {"Diff", dffct}, {"Sli",sol}, {"Ksl",keypath}, {"Clr",mzColor},{"FM",fm}};
		PhotonNetwork.room.SetCustomProperties(MazeHash);
		}
	}

	public override void OnPhotonPlayerConnected(PhotonPlayer other) 
	{
		// A second player stops the bot countdown and closes and hides the room, so no third
		// player can join.
		if(PhotonNetwork.room.PlayerCount > 1)
		{
			DisableBotCount();
			PhotonNetwork.room.IsVisible = false;
			PhotonNetwork.room.IsOpen = false;
			ConnecTxt.color = Color.green;	
			print("Instan-----20");
		}
	}

	public override void OnPhotonPlayerDisconnected(PhotonPlayer other) 
	{
		ConnecTxt.color = Color.gray;
		manager.ShowMssg("Opponent left the room",3);
	}

	void LeaveScenBack()
	{
		ExitDialog.gameObject.SetActive(true);
	}

	/// <summary>
	/// Stops the wait timer so Update never switches this match to the bot.
	/// </summary>
	void DisableBotCount()
	{
		waiting = false;
		if(Mz3D)
		{
			botPlyrSC3D.gameObject.SetActive(false);
		}
		else
		{
		botPlyrSC.gameObject.SetActive(false);
		}
	}

	public void InvisDialog()
	{
		if(InvisMssg == false)
		{
			InvisMssg = true;
			// The persisted count caps the dialog at two showings in total.
			if(PlayerPrefs.GetInt("InvisMssg") < 2)
			{
				InvisDialogOb.SetActive(true);
				PlayerPrefs.SetInt("InvisMssg",PlayerPrefs.GetInt("InvisMssg")+1);
			}
		}
	}

	float waitTime;
	bool waiting;
	float waitLimit;

	/// <summary>
	/// Only 2D mazes blink. The invisible phase lasts 10 to 19 seconds times (1 + 0.35 ×
	/// difficulty); at difficulty 2, 10 becomes 17. Passing null reuses the stored enemy.
	/// </summary>
	public void GoInvisible(GameObject inviObj)
	{
		
		if(Mz3D == false)
		{		
		EnmInvis = true;
		InvInterv = Random.Range(10,20) * (1+(lvlDiffcty*0.35f));
		InvTim = 0;
		
		if(inviObj)
		{
			EnmylPlyer = inviObj;
		}
		
		// Without an enemy object, EnmInvis and the timer are still updated, but invB keeps its
		// old value.
		if(EnmylPlyer == null)
			{
				return;
			}
		
		EnmylPlyer.GetComponent<Animator>().Play("InvisAnimi");

		invB = true;
	}
	}

	public void GoVisible()
	{
		if(Mz3D)
		{
			return;
		}


		if(EnmylPlyer == null)
		{
			return;
		}
		
		// The visible phase lasts 5 to 7 seconds times (1 + 0.25 × difficulty); at difficulty 2, 6
		// becomes 9.
		InvInterv = Random.Range(5,8) * (1+(lvlDiffcty*0.25f));
		InvTim = 0;
		EnmInvis = false;
		EnmylPlyer.GetComponent<SpriteRenderer>().enabled = true;
		EnmylPlyer.GetComponent<Animator>().Play("InvisAnimi");

        // After game over the blink cycle stops, leaving the enemy visible.
        if (GameOverBl == true)
        {
            invB = false;
        }
        else
        {
            invB = true;
        }
	}


	/// <summary>
	/// invB arms the blink timer, InvTim is the time elapsed, and InvInterv is the length of the
	/// current phase.
	/// </summary>
	bool invB;
	float InvTim;
	float InvInterv;

	void DiscconnectFromPhotonBotlvl()
	{
		// MultiPl is cleared on the 2D player or the 3D manager, matching the maze type, before
		// disconnecting.
		Bot = true;
		
		if(Mz3D)
		{
			manager3d.MultiPl = false;
		}
		else
		{
			Myplayer.GetComponent<PlayerSC>().MultiPl = false;
		}
		
		
		PhotonNetwork.Disconnect();
	}

	bool sliding;
	float slideTimer;
	float ProgVi;
	float PercentTosol;
	/// <summary>
	/// Starts a slider animation from its current value to the target value.
	/// </summary>
	public void ProgressBaranimi(float PercentTosolx)
	{
		slideTimer = 0;
		ProgVi = ProgresS.value;
		PercentTosol = PercentTosolx;
		sliding = true;
	}



	// Update is called once per frame
	void Update () 
	{
		if(invB)
		{
			InvTim += Time.deltaTime;

			if(InvTim>InvInterv)
			{
				InvTim = 0;
				// invB is cleared first; GoVisible and GoInvisible re-arm it for the next phase.
				invB = false;
				if(EnmInvis)
				{
					GoVisible();	
				}
				else
				{
					GoInvisible(null);				
				}
				
			}			
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			LeaveScenBack();
		}
		


			if(waiting)
			{
				waitTime += Time.deltaTime;
				// 125 s displays as "2m : 5s".
				int mins = (int)waitTime/60;
				int secs = (int)waitTime%60;
				TimerTxt.text = mins+"m : "+secs+"s";
				if(waitTime > waitLimit)
				{	
				// When time runs out, the room is closed so nobody can join, the bot takes over,
				// and StartGameRecieved starts the match.
				PhotonNetwork.room.IsOpen = false;
				PhotonNetwork.room.IsVisible = false;
				DiscconnectFromPhotonBotlvl();
				waiting = false;
				if(Mz3D)
				{
					botPlyrSC3D.gameObject.SetActive(true);
					botPlyrSC3D.StartBot();
				}
				else
				{
					botPlyrSC.gameObject.SetActive(true);
					botPlyrSC.StartBot();
				}
								
				StartGameRecieved();
				}
			}

		

		if(sliding)
		{
			// A speed factor of 4 finishes the slide in 0.25 s; Lerp clamps t, so the value ends
			// exactly on the target.
			slideTimer += Time.deltaTime*4;
			ProgresS.value = Mathf.Lerp(ProgVi,PercentTosol,slideTimer);
			if(slideTimer>1)
			{
				sliding = false;
				slideTimer=0;
			}			
		}
	}
}

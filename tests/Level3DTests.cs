// The 3D levels' jobs, run as a player reaches them: Game.Start("Intro"), the level map or Classic,
// then the overview's Play button, holding the walk button, turns, taps and waiting.
using Func = System.Func<bool>;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The tests play through the on-screen controls and the Route helpers, and read results from the
/// level's Manager3D and from PlayerPrefs.
/// </summary>
public class Level3DTests
{
    /// <summary>A fresh launch at Intro with these prefs, then the level map's Start on that level (1-based) and Play.</summary>
    static Manager3D StartLevel(int level, params (string key, int value)[] prefs)
    {
        PlayerPrefs.UseFile(null);
        // TutInit 2 skips the tutorial, and lvlReached level − 1 makes the level reachable because
        // lvlReached is 0-based; prefs passed in are set afterwards and override these, as with
        // lvlReached 3 or 14 below.
        PlayerPrefs.SetInt("TutInit", 2);
        PlayerPrefs.SetInt("lvlReached", level - 1);
        foreach (var (k, v) in prefs) PlayerPrefs.SetInt(k, v);
        Game.Start("Intro");
        Game.Tap("Lvl" + level);
        Game.Tap("StartBtn");
        // Play is tapped only when the overview shows, since a level resumed from a checkpoint
        // starts without it.
        if (Open("CamPanel")) Game.Tap("PlayBtn");
        return Object.FindObjectOfType<Manager3D>();
    }

    static T On<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static bool Open(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// M is looked up on each use because the scene, and with it the Manager3D, changes between
    /// steps.
    /// </summary>
    static Manager3D M => Object.FindObjectOfType<Manager3D>();
    static Vector3 At => M.Player.position;
    static float Yaw => M.Player.eulerAngles.y;

    /// <summary>
    /// The tests pass () =&gt; false with a small most to walk for that long, for example into a
    /// wall.
    /// </summary>
    static void Walk(Func until, float most = 15) => Route.Walk(until, most);
    static void Turn(bool right = true) => Route.Turn(right);

    /// <summary>Maze i from its entrance: in to the bay, right to the key, back, and on through the exit.</summary>
    static void SolveMaze(int i)
    {
        // The route assumes every maze has the same layout from MazeZ(i): the bay 11.5 ahead, the
        // key to its right, and the exit one right turn after coming back to x ≈ 0.
        float z = Level3DScene.MazeZ(i);
        Walk(() => At.z >= z + 11.5f);
        Turn();
        Walk(() => M.KeyCollectedB);
        Turn();
        Turn();
        Walk(() => At.x <= 0.1f);
        Turn();
        // MazeCompletedI counts solved mazes, so going past i means maze i is done.
        Walk(() => M.MazeCompletedI > i);
    }

    [Fact]
    public void Start_ClassicOpensTheTutorial_ThenTheMapStartsALevelInTheOverview_AndPlayShowsTheControls()
    {
        PlayerPrefs.UseFile(null);
        Game.Start("Intro");
        Game.Tap("ClassicBtn");
        Assert.Equal("Tutorial", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Four seconds let the tutorial's clip take over the music manager.
        Host.Run(4);
        Assert.Equal("Tutorial", GameObject.FindWithTag("MusicManager").GetComponent<AudioSource>().clip.name);

        // Level 5 is a prefab that Single loads; its own music fades in.
        PlayerPrefs.SetInt("TutInit", 2);
        PlayerPrefs.SetInt("lvlReached", 4);
        Game.Start("Intro");
        Game.Tap("Lvl5");
        Game.Tap("StartBtn");
        Assert.Equal("Single", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(M.lvlEnvSc);
        Assert.Equal("0/5", On<Text>("CoinTxt").text);
        Host.Run(4);
        Assert.Equal("Temple", GameObject.FindWithTag("MusicManager").GetComponent<AudioSource>().clip.name);

        // Level 1 after the tutorial: the overview pans between the level's limits, Play puts the camera behind the player.
        PlayerPrefs.SetInt("lvlReached", 0);
        Game.Start("Intro");
        Game.Tap("Lvl1");
        Game.Tap("StartBtn");
        Assert.Equal("Lvl1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.True(Open("CamPanel"));
        Assert.False(Open("MainBtns"));
        Assert.True(Open("KeyMssg"));
        var cam = M.PlyerCam.transform;
        Game.Drag("CamPanel", 500, 500, 300, 400);
        // The drag moves the overview camera by 5 on x, and on z from −25 to −20.
        Assert.Equal(5, cam.position.x, 3);
        Assert.Equal(-25 + 5, cam.position.z, 3);
        Game.Tap("PlayBtn");
        Assert.False(Open("CamPanel"));
        // Play puts the camera at the local offset (0, 3, −5), behind the player; the swipe area
        // is used only later, inside a maze.
        Assert.True(new Vector3(0, 3, -5) == cam.localPosition);
        Assert.True(Open("WalkBtn") && Open("RightBtn") && Open("LeftBtn"));
        Assert.False(Open("SwipeArea"));
    }

    [Fact]
    public void Controls_WalkRunsForwardUntilAWall_AndTheStickTurnsThePlayer()
    {
        var manager = StartLevel(2);
        var female = M.Player.Find("Female").GetComponent<Animator>();
        // With no CharS given, the menu's default 2, the girl, makes the Female model the active
        // one.
        Assert.True(female.gameObject.activeSelf);
        Assert.False(M.Player.Find("Male").gameObject.activeSelf);
        Game.Run("down WalkBtn");
        Host.Run(1);
        Assert.Contains("Run", female.Triggers);
        // Holding walk for 1 s puts the player at z 7.5 × 1.02 to 2 decimals, with Run among the
        // animator's triggers until release sets Idle.
        Assert.Equal(7.5f * 1.02f, At.z, 2);
        Game.Run("up WalkBtn");
        Assert.Contains("Idle", female.Triggers);
        Assert.DoesNotContain("Run", female.Triggers);

        // Dragging while the walk button is held turns with the stick: a drag to the right faces +x.
        Game.Drag("WalkBtn", 960, 540, 1160, 540);
        Assert.Equal(90, Yaw, 1);
        Walk(() => false, 3);
        // Three seconds at that pace would cover over 20 units, so stopping with x between 4.3 and
        // 4.5 shows that a wall halted the player.
        Assert.InRange(At.x, 4.3f, 4.5f);
    }

    [Fact]
    public void Turns_SnapByNinetyDegreesInAMaze_AndRunFreelyOutsideForAsLongAsTheyAreHeld()
    {
        StartLevel(1);
        Game.Run("down RightBtn");
        Host.Run(0.3f);
        Game.Run("up RightBtn");
        float free = Yaw;
        // Outside a maze the turn lasts as long as the button is held, so 0.3 s gives a partial
        // angle that stays after release.
        Assert.InRange(free, 40, 80);
        Host.Run(0.5f);
        Assert.Equal(free, Yaw, 3);

        StartLevel(2);
        // StTime turns true once the player is inside the maze, where each swipe snaps the heading
        // by 90°: to 90, then back to 0.
        Walk(() => M.StTime);
        Game.Swipe("SwipeArea", 900, 1100);
        Host.Run(0.5f);
        Assert.Equal(90, Yaw, 3);
        Game.Swipe("SwipeArea", 900, 700);
        Host.Run(0.5f);
        Assert.Equal(0, Yaw, 3);
    }

    [Fact]
    public void CoinsKeyAndExit_TheTimerStartsInTheMaze_CoinsCount_AndTheExitNeedsTheKey()
    {
        StartLevel(1);
        Walk(() => M.StTime);
        Assert.True(M.EnterMzFx.isPlaying);
        // By z 19, three of the five coins are picked up and the total is already saved to Coins.
        Walk(() => At.z >= 19);
        Assert.Equal("3/5", On<Text>("CoinTxt").text);
        Assert.Equal(3, PlayerPrefs.GetInt("Coins"));
        Walk(() => false, 5);
        Assert.Equal("Collect Key to Unlock the Maze", On<Text>("MssgTxt").text);
        // Without the key the exit stops the player between z 40 and 40.5, and the timer still
        // reads under ten seconds.
        Assert.InRange(At.z, 40, 40.5f);
        Assert.Matches(@"^0m: 0\ds$", On<Text>("TimerTxt").text);
        Assert.False(Open("KeyIcon"));

        Turn();
        Turn();
        Walk(() => At.z <= 22);
        // From z 22 the left branch leads to the key, and that path gives the last two coins,
        // making 5/5.
        Turn(false);
        Walk(() => M.KeyCollectedB);
        Assert.True(Open("KeyIcon"));
        Assert.Equal("5/5", On<Text>("CoinTxt").text);
        Turn();
        Turn();
        Walk(() => At.x <= 0.1f);
        Turn();
        Walk(() => At.z > 43, 5);
        Assert.True(At.z > 43);
    }

    [Fact]
    public void MazeSolved_CountsTheCoins_SavesTheCheckpoint_ShowsAnAd_AndARestartResumesThere()
    {
        StartLevel(1);
        // The interstitial count is global, so the test compares against its value at the start.
        int ads = InterstitialAd.ShownCount;
        SolveMaze(0);
        Assert.True(Open("MazeSolvedDlog"));
        // 1.7 s lets the dialog's coin tally run to its end: 5 coins, 100%, and the slider full.
        Host.Run(1.7f);
        Assert.Equal("5 COIN(S)", On<Text>("SolvedCoinTxt").text);
        Assert.Equal("100%", On<Text>("CoinPercentTxt").text);
        Assert.Equal(1, On<Slider>("CoinSld").value);
        Game.Tap("MazeSolvedDlog");
        Assert.True(Open("CheckPontMssg"));
        Game.Tap("ContinueBtn");
        Assert.False(Open("MazeSolvedDlog"));
        Assert.Equal(1, PlayerPrefs.GetInt("CheckPoint"));
        Assert.Equal(0, GameObject.Find("Maze0").layer);
        // Maze1 on layer 9 with Maze0 back on 0 marks the next maze as the current one, and the
        // coin counter restarts at 0 of that maze's 6.
        Assert.Equal(9, GameObject.Find("Maze1").layer);
        Assert.Equal(Level3DScene.MazeZ(1), M.SolCam.transform.position.z, 3);
        Assert.Equal("0/6", On<Text>("CoinTxt").text);
        Host.Run(2.5f);
        Assert.Equal(ads + 1, InterstitialAd.ShownCount);

        Game.Start("Intro");
        Game.Tap("ClassicBtn");
        // Classic resumes at the checkpoint at z 46, past maze 0, with no overview and one maze
        // counted as solved.
        Assert.Equal(46, At.z, 3);
        Assert.Equal("Check point 1 - Solve the maze ahead", On<Text>("MssgTxt").text);
        Assert.False(Open("CamPanel"));
        Assert.Equal(1, M.MazeCompletedI);
        Assert.Equal(Level3DScene.MazeZ(1), M.SolCam.transform.position.z, 3);

        // Only the furthest level keeps a checkpoint.
        StartLevel(1, ("lvlReached", 3));
        // With lvlReached 3 the played level 1 is not the furthest, so no checkpoint loads and
        // solving maze 0 leaves CheckPoint at 0.
        Assert.Equal(0, M.MazeCompletedI);
        SolveMaze(0);
        Assert.Equal(0, PlayerPrefs.GetInt("CheckPoint"));
    }

    [Fact]
    public void NextLevelPad_RaisesTheFurthestLevel_OnlyTheChosenOneOnAnEarlier_FinishesTheTutorial_AndEndsAfterTheLast()
    {
        // Finish solves the mazes that are left, walks until the pad hides the main buttons, then
        // waits 1.5 s for the next scene.
        void Finish()
        {
            while (M.MazeCompletedI < M.MazeCount) SolveMaze(M.MazeCompletedI);
            Walk(() => !M.MainBtns.activeSelf);
            Host.Run(1.5f);
        }
        StartLevel(1, ("CheckPoint", 1));
        Finish();
        Assert.Equal("Lvl2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Finishing the furthest level raises lvlReached from 0 to 1, sets Spesficlvl to 1 (Lvl2)
        // and clears the checkpoint.
        Assert.Equal(1, PlayerPrefs.GetInt("lvlReached"));
        Assert.Equal(1, PlayerPrefs.GetInt("Spesficlvl"));
        Assert.Equal(0, PlayerPrefs.GetInt("CheckPoint"));

        StartLevel(1, ("lvlReached", 14));
        Finish();
        // On an earlier level only Spesficlvl moves on, and lvlReached 14 stays.
        Assert.Equal(14, PlayerPrefs.GetInt("lvlReached"));
        Assert.Equal(1, PlayerPrefs.GetInt("Spesficlvl"));
        Assert.Equal("Lvl2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        PlayerPrefs.UseFile(null);
        Game.Start("Intro");
        Game.Tap("ClassicBtn");
        Game.Tap("PlayBtn");
        // Fresh prefs make Classic open the tutorial; finishing it stores TutInit 2 and loads
        // Lvl1.
        Finish();
        Assert.Equal(2, PlayerPrefs.GetInt("TutInit"));
        Assert.Equal("Lvl1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        // Level 15 is lvlReached 14, the MaxLvls value the menu stores, so it is the last: Single
        // stays, and the end message follows the effect after 2.5 s.
        StartLevel(15, ("CheckPoint", 1));
        Finish();
        Assert.Equal("Single", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.True(Open("FinishLvlsFX"));
        Assert.False(Open("EndLvlsMssg"));
        Host.Run(2.5f);
        Assert.True(Open("EndLvlsMssg"));
        Assert.Equal(14, PlayerPrefs.GetInt("lvlReached"));
    }

    [Fact]
    public void TopViewAndSolution_CostCoinsOrAnAd_AndTheStoreShowsPrices()
    {
        StartLevel(2, ("Coins", 50));
        Walk(() => At.z >= 11.5f);
        Turn(false);
        Walk(() => Open("AdDialog"));
        // The top view costs 100 coins; with 50 the payment fails and nothing is taken.
        Assert.Equal("X 100", On<Text>("CoinReqText").text);
        Game.Tap("PayBtn");
        Assert.Equal("Not enough coins", On<Text>("MssgTxt").text);
        Assert.Equal(50, PlayerPrefs.GetInt("Coins"));

        PlayerPrefs.SetInt("Coins", 150);
        Turn();
        Turn();
        // Walking out of the bay and back in brings the dialog up again.
        Walk(() => At.x >= 0);
        Turn();
        Turn();
        Walk(() => Open("AdDialog"));
        Game.Tap("PayBtn");
        Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
        Assert.False(Open("AdDialog"));
        Host.Run(1.1f);
        // Paying leaves 150 − 100 = 50, and after 1.1 s the camera sits 35 up at z MazeZ(0) + 15,
        // with the player's gravity off during the view.
        Assert.True(new Vector3(0, 35, Level3DScene.MazeZ(0) + 15) == M.PlyerCam.transform.position);
        Assert.True(Open("CamPanel"));
        Assert.False(M.Player.GetComponent<Rigidbody>().useGravity);
        Game.Tap("PlayBtn");

        // The solution camera: free the first time, closing is free, later openings ask 150 coins or an ad.
        Game.Tap("SolBtn");
        Assert.True(Open("SolCam"));
        Game.Tap("SolBtn");
        Assert.False(Open("SolCam"));
        Game.Tap("SolBtn");
        Assert.Equal("X 150", On<Text>("CoinReqText").text);
        // RewardedAd.ShownCount is global, so the check is for one more showing after the ad
        // button.
        int ads = RewardedAd.ShownCount;
        Game.Tap("WatchAdBtn");
        Assert.Equal(ads + 1, RewardedAd.ShownCount);
        Assert.True(Open("SolCam"));
        Game.Tap("SolBtn");
        Game.Tap("SolBtn");
        Game.Tap("StoreBtn");
        Assert.True(Open("StoreDialog"));
        M.ChangeStoreCurrency("4", "8", "10", "1");
        Assert.Equal("$4", On<Text>("ProdATxt").text);
        Assert.Equal("20% off", On<Text>("ProdBPerc").text);
        Assert.Equal("38% off", On<Text>("ProdCPerc").text);
    }

    [Fact]
    public void LevelSpecifics_Level11FallsBackToTheGround_Level10PutsItsPointersOut_AndWallsPullTheCameraIn()
    {
        StartLevel(11);
        // Level 11's timer runs from the start, without entering a maze first.
        Assert.True(M.StTime);
        Walk(() => At.z >= 4);
        Turn(false);
        Walk(() => !M.MainBtns.activeSelf);
        // The last ground point is read before the fall; one second later the player is set 1.5
        // above it, and the controls come back a second after that.
        Vector3 ground = M.Player.GetComponent<RayCast>().LstGrnd;
        Host.Run(1);
        Assert.True(ground + new Vector3(0, 1.5f, 0) == At);
        Assert.False(Open("MainBtns"));
        Host.Run(1);
        Assert.True(Open("MainBtns"));

        StartLevel(10);
        Assert.Equal("Single", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Level 10 loads through Single with its pointers out, and both are gone once maze 0 is
        // solved.
        Assert.True(Open("Pointer0"));
        float z = Level3DScene.MazeZ(0);
        Walk(() => At.z >= z + 11.5f);
        Turn();
        Walk(() => false, 3);
        Turn();
        Turn();
        // Behind the player now stands the bay's back wall: the camera comes in front of it.
        Assert.InRange(M.PlyerCam.transform.position.x, 10, 11.5f);
        Walk(() => At.x <= 0.1f);
        Turn();
        Walk(() => M.MazeCompletedI > 0);
        Assert.False(Open("Pointer0"));
        Assert.False(Open("Pointer1"));
    }

    [Fact]
    public void MessagesHideWithTheirPictures_AndEscapeOffersTheWayBackToTheMenu()
    {
        StartLevel(2);
        Walk(() => Open("Gmessage"));
        Assert.Equal("Collect Key to Unlock the Maze", On<Text>("MssgTxt").text);
        Assert.True(Open("SidePic0"));
        // 3.1 s lets the message time out, and its side picture goes with it.
        Host.Run(3.1f);
        Assert.False(Open("Gmessage"));
        Assert.False(M.Gmessage.SidePics.GetChild(0).gameObject.activeSelf);

        var music = GameObject.FindWithTag("MusicManager");
        var ads = GameObject.Find("AdmobSc");
        Game.Key("Escape");
        Assert.True(Open("ExitDialog"));
        Game.Tap("NoBtn");
        Assert.False(Open("ExitDialog"));
        Game.Key("Escape");
        Game.Tap("ToIntro");
        Assert.Equal("Intro", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The music manager and the ad object are the same instances after returning to Intro.
        Assert.True(music == GameObject.FindWithTag("MusicManager"));
        Assert.True(ads == GameObject.Find("AdmobSc"));
    }
}

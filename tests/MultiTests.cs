// The two-player race's jobs, run as a player reaches them: Game.Start("Intro"), MultiPlayer, the
// lobby's buttons and rows, and the race against the bot or the other phone (the `other` commands).
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test launches from Intro and enters the lobby through Lobby with a fixed seed. In the race,
/// the helpers steer the player's own 3D avatar: direction 0 is +z, 1 is -z, 2 is +x and 3 is -x,
/// and Yaws holds the matching heading for each.
/// </summary>
public class MultiTests
{
    /// <summary>
    /// MazeZ is the z where the maze begins. RunTo first walks forward to it when the player starts
    /// short of it.
    /// </summary>
    const float MazeZ = 10;

    /// <summary>A fresh launch at Intro with these prefs, then MultiPlayer and one frame for the lobby to connect.</summary>
    static MultiMenue Lobby(int seed, params (string key, int value)[] prefs)
    {
        // Unlike Start2D, no defaults are set here, so only the caller's prefs apply.
        PlayerPrefs.UseFile(null);
        foreach (var (k, v) in prefs) PlayerPrefs.SetInt(k, v);
        Random.InitState(seed);
        Game.Start("Intro");
        Game.Tap("MultiPlayerBtn");
        return Object.FindObjectOfType<MultiMenue>();
    }

    static T On<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static bool Open(string name) => GameObject.Find(name) != null;
    static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    static string Said => On<Text>("GmssgTxt").text;
    static MultiPManager Multi => Object.FindObjectOfType<MultiPManager>();
    /// <summary>
    /// Rows and Diffs gather the texts of every such object in the order Host.Objects lists them,
    /// and the tests compare their first entry.
    /// </summary>
    static List<string> Rows => Host.Objects.Where(g => g.name == "RoomNameList").Select(g => g.GetComponent<Text>().text).ToList();
    static List<string> Diffs => Host.Objects.Where(g => g.name == "DifficultyTxt").Select(g => g.GetComponent<Text>().text).ToList();
    static bool Green(Transform icon) => icon.GetComponent<Image>().color == Color.green;

    /// <summary>Creates a room of this name through the rewarded ad; the race loads and builds its maze.</summary>
    static void CreateRoom(string name)
    {
        // The name goes into the RoomNm field, then the ad is watched, and 0.2 s lets the race
        // scene load.
        Game.Run("type RoomNm " + name);
        Game.Tap("CreateBtn");
        Game.Tap("WatchAdBtn");
        Host.Run(0.2f);
    }

    // ---- The 3D race by the player's own controls: turns by swipes, walks with the walk button.

    static List<CellSC> Cells => (Multi.MazegenSC.AllCellsLi.Count > 0 ? Multi.MazegenSC.AllCellsLi : Multi.recMazeSc.AllCells).Select(t => t.GetComponent<CellSC>()).ToList();
    static Transform Player => Multi.Myplayer;
    /// <summary>
    /// PlayerCell uses Cells, which reads the generated maze when this phone built one, and
    /// otherwise the cells received through recMazeSc, as on the joining phone.
    /// </summary>
    static int PlayerCell => Maze2DScene.CellAt(Cells, Player.position, true);
    static readonly float[] Yaws = { 0, 180, 90, 270 };
    static readonly Vector3[] Axes = { Vector3.forward, Vector3.back, Vector3.right, Vector3.left };

    static void Face(int dir)
    {
        // At most three turns are made, stopping within 1 degree of the heading or once the swipe
        // area is gone. Turn(true) is chosen when the heading lies at most 180 degrees ahead. From
        // 0 to 90 gives (90 + 360) % 360 = 90, so true; from 0 to 270 gives 270, so false.
        for (int n = 0; n < 3 && Mathf.Abs(Player.eulerAngles.y - Yaws[dir]) > 1 && GameObject.Find("SwipeArea") != null; n++)
            Route.Turn((Yaws[dir] - Player.eulerAngles.y + 360) % 360 <= 180);
    }

    static void WalkTo(Vector3 to, int dir)
    {
        Face(dir);
        // Walking ends once the remaining offset along the axis is 0.05 or less, so overshooting
        // the target also stops it.
        Route.Walk(() => Vector3.Dot(to - Player.position, Axes[dir]) <= 0.05f, 8);
    }

    /// <summary>Into the entrance, then cell by cell along the maze's one route to the cell.</summary>
    static void RunTo(int target)
    {
        var cells = Cells;
        // Behind z 9.9, the player first walks straight forward to z 10.
        if (Player.position.z < MazeZ - 0.1f) WalkTo(new Vector3(0, 0, MazeZ), 0);
        // Up to 200 steps are taken, ending early once the walk button is gone, as when the race
        // is over.
        for (int n = 0; n < 200 && PlayerCell != target && GameObject.Find("WalkBtn") != null; n++)
        {
            // Each step faces the route's first direction and walks to the centre of the next
            // cell.
            var (step, dir) = Route.FirstStep(cells, Multi.MazegenSC.Clmns, PlayerCell, target);
            WalkTo(cells[step].transform.position, dir);
        }
    }

    /// <summary>To the key, to the exit, and out through its gate.</summary>
    static void Win()
    {
        RunTo(Cells.FindIndex(c => c.Key));
        int exit = Cells.FindIndex(c => c.Exit);
        RunTo(exit);
        // Three units past the exit cell in +z takes the player through the gate.
        WalkTo(Cells[exit].transform.position + new Vector3(0, 0, 3), 0);
    }

    [Fact]
    public void Lobby_ConnectsAndListsTheServersRoomsAndBotRooms_RefreshingByItselfAndOnlyEveryFiveSeconds()
    {
        PlayerPrefs.UseFile(null);
        Game.Start("Intro");
        Random.InitState(4);
        // The lobby scene is loaded straight after Intro, without the menu button.
        UnityEngine.SceneManagement.SceneManager.LoadScene("IntroMultiPlayer");
        Host.Frame();
        Assert.True(Open("Loading"));
        // On the first frame the loading panel and status show. By the second, the lobby is
        // connected and lists rows.
        Assert.Equal("Connecting to: in-process", On<Text>("StatusTxt").text);
        Host.Frame();
        Assert.False(Open("Loading"));
        Assert.InRange(Rows.Count, 1, 3);
        // Names are 1 to 15 characters with no spaces or lower-case letters, optionally ending in
        // "...".
        Assert.All(Rows, r => Assert.Matches(@"^[^ a-z]{1,15}(\.\.\.)?$", r));
        Assert.All(Diffs, d => Assert.Contains(d, new[] { "BEGIN.", "INTERM.", "ADVANCE", "MASTER", "EXPERT" }));

        // A room with D of 2 shows ADVANCE, the third label in the list above.
        PhotonServer.AddRoom("FOO", new ExitGames.Client.Photon.Hashtable { { "D", 2 } });
        Host.Frame();
        Assert.Equal("FOO", Rows.First());
        Assert.Equal("ADVANCE", Diffs.First());
        Assert.InRange(Rows.Count, 2, 3);

        Game.Tap("RefreshBtn");
        // A refresh within 5 s is refused with this message. After 5 s a tap replaces every row,
        // and the destroyed rows then compare equal to null.
        Assert.Equal("You can refresh in 5 sec.", Said);
        var before = Host.Objects.Where(g => g.name == "RoomRow").ToList();
        Host.Run(5);
        Game.Tap("RefreshBtn");
        Assert.All(before, r => Assert.True(r == null));

        // The list also refreshes by itself, the first time 20 s in, then every 15 to 45 s.
        before = Host.Objects.Where(g => g.name == "RoomRow").ToList();
        // With 5 s already passed, 9 more (14 s) keep the rows, and 6 more (20 s) replace them. So
        // the manual refresh did not delay the automatic one.
        Host.Run(9);
        Assert.All(before, r => Assert.False(r == null));
        Host.Run(6);
        Assert.All(before, r => Assert.True(r == null));
    }

    [Fact]
    public void CreateRoom_NeedsAName_WatchesAnAd_CreatesTheRoomWithTheDifficulty_AndNotTwice()
    {
        Lobby(1, ("FRun", 1), ("Diffc", 3));
        Game.Tap("CreateBtn");
        // Without a name, no ad dialog opens.
        Assert.Equal("Enter Room name", Said);
        Assert.False(Open("RewardsDialog"));

        PhotonServer.AddRoom("FOO", new ExitGames.Client.Photon.Hashtable { { "D", 2 } });
        Host.Frame();
        // "foo" clashes with the existing FOO because names are upper-cased. The phone stays in
        // the lobby, and the one room remains.
        CreateRoom("foo");
        Assert.Equal("IntroMultiPlayer", Scene);
        Assert.Single(PhotonServer.Rooms);
        Assert.Equal("Room name Exists, please try a diffrent name", Said);
        Assert.False(Open("Loading"));

        int ads = RewardedAd.ShownCount;
        // The ad is shown once. The name loses its spaces, is upper-cased and is cut to 15
        // characters plus "...": "MYVERYLONGROOMN" is the first 15 of "MYVERYLONGROOMNAME".
        CreateRoom("my very long room name");
        Assert.Equal(ads + 1, RewardedAd.ShownCount);
        Assert.Equal("MultiPlayer3D", Scene);
        var room = PhotonNetwork.room;
        Assert.Equal("MYVERYLONGROOMN...", room.Name);
        // D carries the Diffc of 3, and ListJoin 0 marks a created room.
        Assert.Equal(3, room.CustomProperties["D"]);
        Assert.Equal(0, PlayerPrefs.GetInt("ListJoin"));
    }

    [Fact]
    public void Join_SaysWhyItCannot_ABotRowStartsABotMatch_AndStoreOrEscapeLeaveForTheMenu()
    {
        Lobby(2, ("Coins", 10));
        Game.Run("type RoomNm NOSUCH");
        Game.Tap("JoinBtn");
        // Joining an unknown name and joining at random with no rooms each report their own error.
        Assert.Equal("Can't join room (full or unknown room name). Game does not exist", Said);
        Game.Tap("RandomBtn");
        Assert.Equal("Error: Can't join random room (none found)", Said);

        // The bot row goes through the rewards dialog. Its ad starts a race marked by ListJoin and
        // JoinedRmBt of 1, with a bot difficulty from 0 to 4.
        Game.Tap("JoinB");
        Assert.True(Open("RewardsDialog"));
        Game.Tap("WatchAdBtn");
        Assert.Equal("MultiPlayer3D", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("ListJoin"));
        Assert.Equal(1, PlayerPrefs.GetInt("JoinedRmBt"));
        Assert.InRange(PlayerPrefs.GetInt("DiffcBt"), 0, 4);

        Lobby(2);
        // Store leaves for Intro with the shop open and disconnects, and Escape also returns to
        // Intro.
        Game.Tap("StoreBtn");
        Assert.Equal("Intro", Scene);
        Assert.True(Open("ShopDialog"));
        Assert.False(PhotonNetwork.connected);
        Lobby(2);
        Game.Key("Escape");
        Assert.Equal("Intro", Scene);
    }

    [Fact]
    public void BotRace_TheBotWaits_FetchesTheKey_ReachesTheExitFirst_AndThePlayerStops()
    {
        // Coins of 20 and DedctCoins of 30 both end at 0 once the bot race starts.
        Lobby(3, ("Coins", 20), ("DedctCoins", 30));
        Game.Tap("JoinB");
        Game.Tap("WatchAdBtn");
        Host.Run(0.1f);
        var multi = Multi;
        var bot = multi.botPlyrSC3D;
        Assert.False(PhotonNetwork.connected);
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(0, PlayerPrefs.GetInt("DedctCoins"));
        // The race maze has 18 rows of 20 columns.
        Assert.Equal(18 * 20, Cells.Count);
        Assert.True(multi.MazegenSC.KeyB);
        Assert.True(multi.StartPosB.position == Player.position);
        Assert.True(Object.FindObjectOfType<Manager3D>().StTime);
        Assert.True(bot.gameObject.activeSelf);

        var start = bot.transform.position;
        // For 9.5 s the bot stays at its start.
        Host.Run(9.5f);
        Assert.True(start == bot.transform.position);
        // The bot steps +x, then +z into the entrance, then follows the key path and the exit path.
        int key = Cells.FindIndex(c => c.Key), exit = Cells.FindIndex(c => c.Exit);
        bool sawKey = false;
        // At most 15000 frames run, ending when the loss screen opens. On the first frame the
        // opponent's key icon turns green, the bot must stand on the key cell, the message must
        // show and the progress bar must be past half.
        for (int n = 0; n < 300 * 50 && !Open("YouLose"); n++)
        {
            Host.Frame();
            if (!sawKey && Green(multi.BarOtherKey))
            {
                sawKey = true;
                Assert.Equal(key, Maze2DScene.CellAt(Cells, bot.transform.position, true));
                Assert.Equal("Opponent collected key", On<TextMeshProUGUI>("GmssgTxt").text);
                Assert.True(multi.ProgresS.value > 0.5f);
            }
        }
        Assert.True(sawKey);
        Assert.True(Open("YouLose"));
        Assert.Equal(exit, Maze2DScene.CellAt(Cells, bot.transform.position, true));
        // The loss removes the walk button and stops the timer.
        Assert.False(Open("WalkBtn"));
        Assert.False(Object.FindObjectOfType<Manager3D>().StTime);

        Game.Tap("HideGameOverBtn");
        Assert.True(Open("GameOveMenuMult"));
        // The total-wins line is not shown after a loss.
        Assert.False(Open("TotwinsGO"));
        int ads = InterstitialAd.ShownCount;
        Game.Key("Escape");
        // Escape then Leave returns to the lobby and shows one interstitial ad.
        Game.Tap("LeaveBtn");
        Assert.Equal("IntroMultiPlayer", Scene);
        Assert.Equal(ads + 1, InterstitialAd.ShownCount);

        // Opened in bot mode with the flag a created room leaves, the race runs without the wait timer.
        PlayerPrefs.SetInt("ListJoin", 0);
        // ListJoin is 0 while JoinedRmBt is still 1 from the bot join. Loading the race directly
        // for one second must log no errors.
        Game.Start("MultiPlayer3D");
        Host.Run(1);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BotRace_ThePlayerWhoReachesTheKeyAndTheExitFirstWins_AndTheBotStops()
    {
        // Twn of 2 becomes 3 on winning, and the menu shows "Total Wins: 3".
        Lobby(5, ("Twn", 2));
        Game.Tap("JoinB");
        Game.Tap("WatchAdBtn");
        Host.Run(0.1f);
        var bot = Multi.botPlyrSC3D;
        Win();
        Assert.True(Open("GameOveMenuMult"));
        Assert.Equal(On<Text>("TimerTxt").text, On<Text>("GoverTimerTxtMult").text);
        Assert.Equal(3, PlayerPrefs.GetInt("Twn"));
        Assert.Equal("Total Wins: 3", On<Text>("TotwinsTxt").text);
        var at = bot.transform.position;
        // After the win, the bot stays where it was for 30 s, and no loss screen opens.
        Host.Run(30);
        Assert.True(at == bot.transform.position);
        Assert.False(Open("YouLose"));
    }

    [Fact]
    public void RaceAsTheRoomsMaker_PublishesTheMaze_WaitsForTheOtherPhone_AndPlaysTheMatchItsRPCsTell()
    {
        Lobby(6, ("CharS", 1));
        CreateRoom("MAKER");
        var multi = Multi;
        Assert.True(Open("WaitingObj"));
        Assert.Equal("Room name: MAKER", On<Text>("RoomNameTxt").text);
        var props = PhotonNetwork.room.CustomProperties;
        // Every listed property is published. P1 holds 360 vectors, one per cell of the 18 by 20
        // maze.
        foreach (var k in new[] { "P1", "P2", "Ex", "Cl", "Rw", "Ky", "Kybl", "Diff", "Sli", "Ksl", "Clr", "FM" }) Assert.True(props.ContainsKey(k), k);
        Assert.Equal(360, ((Vector3[])props["P1"]).Length);
        Assert.Equal(1, props["FM"]);
        Assert.True(multi.MyPhotonplayerSC.photonView.isMine);
        Assert.True(multi.StartPosB.position == Player.position);

        // When the other phone joins, the room is closed and hidden, the connection text turns
        // green and the enemy player is set.
        Game.Run("other join");
        Host.Frame();
        Assert.False(PhotonNetwork.room.IsOpen);
        Assert.False(PhotonNetwork.room.IsVisible);
        Assert.Equal(Color.green, On<Text>("ConnecTxt").color);
        Assert.NotNull(multi.EnmylPlyer);
        // Each RPC from the other phone acts at once. The start closes the waiting panel and
        // starts the timer, the key RPC lights the opponent's key, and the game-over RPC opens the
        // loss screen.
        Game.Run("other send StartMatchRPC");
        Assert.False(Open("WaitingObj"));
        Assert.True(Object.FindObjectOfType<Manager3D>().StTime);
        Game.Run("other send KeyCollectedRPC");
        Assert.Equal("Opponent collected key", On<TextMeshProUGUI>("GmssgTxt").text);
        Assert.True(Green(multi.BarOtherKey));
        Game.Run("other send GameOverRPC");
        Assert.True(Open("YouLose"));
        // The other phone leaving is reported after one frame.
        Game.Run("other leave");
        Host.Frame();
        Assert.Equal("Opponent left the room", On<TextMeshProUGUI>("GmssgTxt").text);

        // With nobody joining, the bot takes the other side after 61 to 77 s.
        Lobby(6);
        // At 60 s the bot is still inactive. At 78 s it is active, the phone is offline and the
        // waiting panel is closed.
        CreateRoom("ALONE");
        Host.Run(60);
        Assert.False(Multi.botPlyrSC3D.gameObject.activeSelf);
        Host.Run(18);
        Assert.True(Multi.botPlyrSC3D.gameObject.activeSelf);
        Assert.False(PhotonNetwork.connected);
        Assert.False(Open("WaitingObj"));
    }

    [Fact]
    public void RaceAsTheJoiner_RebuildsThePublishedMazeCellForCell_StartsTheMatch_AndSendsTheKey()
    {
        Lobby(7, ("CharS", 2));
        CreateRoom("MAKER");
        // The maker's published record, exit and key are kept to compare with the maze the joining
        // phone rebuilds.
        var published = Multi.MazegenSC.MazeRec.ToList();
        int exit = Multi.MazegenSC.SolutionIndx.Last(), key = Multi.MazegenSC.KeyCllIndx;
        Game.Key("Escape");
        Game.Tap("LeaveBtn");
        Assert.Equal("IntroMultiPlayer", Scene);
        // Room FOO from the other phone is listed first, and its row is joined through the ad.
        Assert.Equal("the other phone opened room FOO", Game.Run("other room FOO"));
        Host.Frame();
        Assert.Equal("FOO", Rows.First());
        Game.Tap("JoinB");
        Game.Tap("WatchAdBtn");
        Host.Run(0.1f);

        var multi = Multi;
        Assert.Equal("MultiPlayer3D", Scene);
        // ListJoin 1 marks a joined room.
        Assert.Equal(1, PlayerPrefs.GetInt("ListJoin"));
        var cells = Cells;
        Assert.Equal(published.Count, cells.Count);
        for (int i = 0; i < cells.Count; i++)
        {
            var c = cells[i];
            // The entrance and the exit are opened on top of what the walk carved.
            var want = published[i];
            // Each record is (Up, Dn, Ri, Le) as 1 or 0. Before comparing, the entrance, cell 10,
            // has its Dn cleared and the exit has its Up cleared.
            if (i == 10) want.y = 0;
            if (i == exit) want.x = 0;
            Assert.Equal(want, new Vector4(c.Up.activeSelf ? 1 : 0, c.Dn.activeSelf ? 1 : 0, c.Ri.activeSelf ? 1 : 0, c.Le.activeSelf ? 1 : 0));
        }
        Assert.True(cells[key].Key && cells[exit].Exit);
        Assert.True(multi.FemaleP.activeSelf);
        // The joiner starts at StartPosA, where the maker started at StartPosB. It sends the start
        // RPC itself, so no waiting panel shows.
        Assert.True(multi.StartPosA.position == Player.position);
        Assert.Contains(PhotonServer.Sent, s => s.method == "StartMatchRPC");
        Assert.False(Open("WaitingObj"));
        Assert.True(Object.FindObjectOfType<Manager3D>().StTime);

        RunTo(key);
        // Reaching the key lights this player's key icon and sends the key RPC.
        Assert.True(Green(multi.BarMyKey));
        Assert.Contains(PhotonServer.Sent, s => s.method == "KeyCollectedRPC");

        // Joined by its name typed in any case, after creating a room: the joiner waits for no one, so no bot takes over.
        Lobby(8);
        CreateRoom("MAKER");
        Game.Key("Escape");
        Game.Tap("LeaveBtn");
        Game.Run("other room BAR");
        // Typed in lower case, bar still joins room BAR.
        Game.Run("type RoomNm bar");
        Game.Tap("JoinBtn");
        Assert.Equal("MultiPlayer3D", Scene);
        Assert.Equal("BAR", PhotonNetwork.room.Name);
        // 80 s passes the 77 s by which a waiting maker's bot appears, yet the phone stays
        // connected and the bot stays inactive.
        Host.Run(80);
        Assert.True(PhotonNetwork.connected);
        Assert.False(Multi.botPlyrSC3D.gameObject.activeSelf);
    }
}

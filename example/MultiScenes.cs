// The two-player scenes as their scene files hold them: the lobby (IntroMultiPlayer) with its room
// list, and the race (MultiPlayer3D) on the 3D frame, with the maze generator, the bot, the match
// bar and dialogs. The `other` commands speak for the other phone through the Photon stand-in.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class MultiScenes
{
    /// <summary>The race's maze: 18 rows of 20 cells (MazeGen's size in 3D), row 0 starting at this z.</summary>
    const int Rows = 18, Columns = 20;
    /// <summary>
    /// Each cell is Size (3.5) wide, so Left works out to -(3.5 * 21 / 2) - 0.12 = -36.87, and
    /// X(column) is that plus 3.5 per column. For example, X(0) = -36.87, X(9) = -5.37, X(10) =
    /// -1.87 and X(19) = 29.63.
    /// </summary>
    const float MazeZ = 10, Size = 3.5f;
    static readonly float Left = -(Size * (Columns + 1) / 2) - 0.12f;
    static float X(int column) => Left + column * Size;

    public static void BuildLobby()
    {
        var cam = B.Obj("Main Camera", tag: "MainCamera");
        B.Add<Camera>(cam);
        var canvas = B.Obj("Canvas").transform;
        var menu = B.Add<MultiMenue>(B.Obj("MultiMenue"));
        menu.loadingObj = B.Dialog("Loading", canvas);
        B.Txt("LoadingTxt", menu.loadingObj.transform, "Loading...");
        menu.StatusTxt = B.Txt("StatusTxt", canvas, "");
        menu.ConnectObj = B.Dialog("ConnectObj", canvas);
        // Every lobby button goes through the Button helper below, and one bool flag on
        // MultiMenueBtns picks what it does: Reconnect here, then CreateRoom, JoinRoom,
        // JoinRandom, Refresh, and JoinListRoom for the rows of the room list.
        Button("ReconnectBtn", menu.ConnectObj.transform, menu).Reconnect = true;
        menu.PlayerNm = B.Add<InputField>(B.Obj("PlayerNm", canvas));
        menu.RoomNm = B.Add<InputField>(B.Obj("RoomNm", canvas));
        menu.NoroomsTxt = B.Txt("NoroomsTxt", canvas, "No rooms yet").gameObject;
        var message = B.Dialog("LobbyMssg", canvas);
        // Lobby messages use a display time of 3, where the race's GMssg keeps MeesageDis's
        // default.
        B.Add<MeesageDis>(message).MssgShowTime = 3;
        menu.GmssgTxt = B.Txt("GmssgTxt", message.transform, "");
        menu.RoomLP = B.Obj("RoomList", canvas).transform;
        // The room row is built as an asset that MultiMenue can clone under RoomLP. Each row's
        // join button carries its own name and difficulty texts, so the menu can fill them in per
        // row.
        menu.RoomLPref = Host.BuildAsset(() =>
        {
            var row = B.Obj("RoomRow");
            var join = Button("JoinB", row.transform, menu);
            join.JoinListRoom = true;
            join.RoomNameList = B.Txt("RoomNameList", row.transform, "");
            join.DifficultyTxt = B.Txt("DifficultyTxt", row.transform, "");
            return row;
        });
        menu.RewardsDialog = B.Dialog("RewardsDialog", canvas);
        B.Button("WatchAdBtn", menu.RewardsDialog.transform, menu.ShowRewardAd);
        B.CloseButton("CloseRewards", menu.RewardsDialog);

        var create = Button("CreateBtn", canvas, menu);
        create.CreateRoom = true;
        // The create button reads the same RoomNm input field that the menu holds.
        create.RoomNm = menu.RoomNm;
        Button("JoinBtn", canvas, menu).JoinRoom = true;
        Button("RandomBtn", canvas, menu).JoinRandom = true;
        Button("RefreshBtn", canvas, menu).Refresh = true;
        var store = B.Add<BuyStore3D>(B.Obj("StoreBtn", canvas));
        store.BackTomain = true;
        store.MultiMenueManager = menu;
    }

    /// <summary>
    /// Each button is given the menu and a sound on its own object as its ClickFX.
    /// </summary>
    static MultiMenueBtns Button(string name, Transform parent, MultiMenue menu)
    {
        var b = B.Add<MultiMenueBtns>(B.Obj(name, parent));
        b.MultiMenu = menu;
        b.ClickFX = B.Sound(b.gameObject);
        return b;
    }

    /// <summary>The networked player that MultiPManager spawns (Resources "PlayerMulti").</summary>
    public static GameObject PlayerPrefab()
    {
        var g = B.Obj("PlayerMulti");
        B.Add<PhotonView>(g);
        B.Add<SpriteRenderer>(g).sprite = B.Art("Opponent");
        B.Add<PlayerSCMulti>(g);
        return g;
    }

    /// <summary>A 3D maze cell: the centre (a trigger on layer 14, 1 up) and the walls that stand (layer 9, tag wl); null for none.</summary>
    static GameObject Cell(string name, Transform parent, string walls)
    {
        var cell = B.Obj(name, parent);
        var sc = B.Add<CellSC>(cell);
        // CellAt measures from this centre's position, in x and z for a 3D maze, and Grid reads
        // its SpriteRenderer's enabled state and colour for green hint cells. That is why the
        // renderer is added although it starts disabled.
        var centre = Level3DScene.Box("Cntr", cell.transform, new Vector3(0, 1, 0), new Vector3(1, 0.5f, 1), trigger: true);
        centre.layer = 14;
        sc.CenterSP = B.Add<SpriteRenderer>(centre);
        sc.CenterSP.enabled = false;
        GameObject Wall(string n, Vector3 at, Vector3 size)
        {
            var w = Level3DScene.Box(n, cell.transform, at, size, "wl");
            w.layer = 9;
            // walls.Contains(n) is a substring test on the letter string. "UDLR" keeps all four
            // walls standing, "R" keeps only the right one, and any letter left out leaves that
            // wall inactive, which Grid then draws as open.
            w.SetActive(walls.Contains(n));
            return w;
        }
        // The walls stand 3 high with their centre at 1.5, so they run from y 0 to 3 on the cell's
        // edges at ±1.75. Neighbouring cells 3.5 apart therefore put their facing walls in the
        // same plane.
        float h = Size / 2;
        sc.Up = Wall("U", new Vector3(0, 1.5f, h), new Vector3(Size, 3, 0.2f));
        sc.Dn = Wall("D", new Vector3(0, 1.5f, -h), new Vector3(Size, 3, 0.2f));
        sc.Le = Wall("L", new Vector3(-h, 1.5f, 0), new Vector3(0.2f, 3, Size));
        sc.Ri = Wall("R", new Vector3(h, 1.5f, 0), new Vector3(0.2f, 3, Size));
        return cell;
    }

    public static void BuildRace()
    {
        var m3 = Level3DScene.Frame(false, race: true);
        m3.Mz3DMulGen = true;
        var canvas = m3.UiCanvas;

        // The level: one maze, generated into Maze0 (cells 9 below it), on a floor; in front of the
        // entrance a start cell (the bot's), the cell before the entrance and one behind it.
        var level = B.Obj("Level");
        var env = B.Add<LvlEnvSC>(level);
        env.MazesP = B.Obj("MazesP", level.transform).transform;
        env.CoinsP = B.Obj("CoinsP", level.transform).transform;
        // The start is X(10) = -1.87 at z 10 - 3.5 = 6.5, one cell in front of row 0. It is the
        // same spot as the BeforeEntrance cell placed below.
        env.PlayerStartPos = new Vector3(X(Columns / 2), 1, MazeZ - Size);
        env.CamStartPos = env.CamLowPos = new Vector3(0, 3, -5);
        env.CamLowRot = new Vector3(20, 0, 0);
        env.StartCaMlow = true;
        env.CamAnim = "";
        env.CamClippDist = 120;
        env.SolCamSttng = new Vector3(36, 60, 0);
        env.SolCamYRot = new List<float>();
        var maze = B.Obj("Maze0", env.MazesP);
        maze.transform.localPosition = new Vector3(0, 9, MazeZ);
        var floor = B.Add<BoxCollider>(maze);
        // In x the centre is -36.87 + 19 * 3.5 / 2 = -3.62, midway between columns 0 and 19, and
        // in z it is 17 * 3.5 / 2 = 29.75 along the 18 rows. The y of -9.5 against the maze's
        // local 9 sets the 1-thick floor's top at y 0 in MazesP's space.
        floor.center = new Vector3(X(0) + (Columns - 1) * Size / 2, -9.5f, (Rows - 1) * Size / 2);
        floor.size = new Vector3(Columns * Size, 1, Rows * Size);
        var entry = B.Obj("Entry", level.transform).transform;
        // The ground is centred at x -3.62, z 4.75 and is 7 by 7. It covers x -7.12 to -0.12 and z
        // 1.25 to 8.25, which is exactly the 2-by-2 block of cells 1.75 either side of BotStart
        // (-5.37, 6.5), BeforeEntrance (-1.87, 6.5) and BehindEntry (-1.87, 3).
        Level3DScene.Box("EntryGround", entry, new Vector3(X(Columns / 2) - Size / 2, -0.5f, MazeZ - 1.5f * Size), new Vector3(2 * Size, 1, 2 * Size));
        // BotStart is walled except on its right, which opens onto BeforeEntrance. BeforeEntrance
        // has only a right wall, so it opens up into row 0, left to the bot and down to
        // BehindEntry. BehindEntry opens only upward.
        Cell("BotStart", entry, "UDL").transform.position = new Vector3(X(Columns / 2 - 1), 0, MazeZ - Size);
        Cell("BeforeEntrance", entry, "R").transform.position = new Vector3(X(Columns / 2), 0, MazeZ - Size);
        Cell("BehindEntry", entry, "DLR").transform.position = new Vector3(X(Columns / 2), 0, MazeZ - 2 * Size);

        // The map side: managerSC with its hero sprites, map marker, map camera, timer and messages.
        var manager = B.Add<managerSC>(B.Obj("Manager"));
        var mapCam = B.Obj("MapCam");
        manager.MainCam = B.Add<Camera>(mapCam);
        manager.lvlTxt = B.Txt("lvlTxt", canvas, "");
        manager.TimrTxt = B.Txt("TimrTxt", canvas, "");
        manager.GMssg = B.Dialog("GMssg", canvas);
        B.Add<MeesageDis>(manager.GMssg);
        manager.GmssgTxt = B.Add<TextMeshProUGUI>(B.Obj("GmssgTxt", manager.GMssg.transform));
        var mapPlayer = B.Obj("MapPlayer");
        B.Add<SpriteRenderer>(mapPlayer);
        var mapSC = B.Add<PlayerSC>(mapPlayer);
        mapSC.manager = manager;
        mapSC.TrailTr = B.Obj("Trail", mapPlayer.transform);
        manager.Player = mapPlayer.transform;
        manager.PlayerAnim = B.Add<Animator>(mapPlayer);

        var genObj = B.Obj("MazeGen");
        var gen = B.Add<MazeGen>(genObj);
        gen.enabled = false;
        gen.Mz3d = gen.KeyB = true;
        gen.MazeP = maze.transform;
        gen.CellPref = Host.BuildAsset(() => Cell("Cell", null, "UDLR"));
        gen.MazeColors = new List<Color> { Color.white, Color.gray, Color.green };
        gen.manger = manager;
        gen.playersc = mapSC;
        mapSC.MazeGenSC = gen;
        gen.Entrance = B.Obj("Entrance").transform;
        var key = B.Obj("Key");
        // The key starts 100 units below the level.
        key.transform.position = new Vector3(0, -100, 0);
        B.Add<KeySc3D>(Level3DScene.Box("KeyTrigger", key.transform, Vector3.zero, new Vector3(1, 2, 1), trigger: true)).manager = m3;
        gen.KeyPref = key.transform;
        // The lock is one cell wide (3.5) and 4 high. ShowRace tells a locked exit from an open
        // one by whether this box's collider is a trigger.
        gen.LockPref = Level3DScene.Box("Lock", null, new Vector3(0, -100, 0), new Vector3(Size, 4, 0.5f), "Ex").transform;
        manager.MazeGenSc = gen;
        var rec = B.Add<RecreateMaze>(genObj);
        manager.recMaze = rec;
        rec.mazeGen = gen;
        rec.manager = manager;

        var multiObj = B.Obj("MultiPManager");
        var multi = B.Add<MultiPManager>(multiObj);
        multi.Mz3D = true;
        // This chained assignment makes the map manager, the 3D manager and RecreateMaze all share
        // the one MultiPManager.
        m3.maultiPmanagerSc = manager.maultiPmanagerSc = rec.multiManager = multi;
        multi.manager = manager;
        multi.manager3d = m3;
        multi.MazegenSC = gen;
        multi.recMazeSc = rec;
        // "PlayerMulti" is also the name of the object PlayerPrefab builds, the prefab name Other
        // gives a room, and the object Other spawns for the remote player. All of these must keep
        // the same name.
        multi.playerPrefab = Resources.Load<GameObject>("PlayerMulti");
        multi.Myplayer = m3.Player;
        multi.StartPosA = B.Obj("StartPosA").transform;
        // The two starts sit 0.8 to either side of the player start, at x -1.07 and -2.67, z 6.5.
        // Both fall inside the BeforeEntrance cell, which runs from x -3.62 to -0.12.
        multi.StartPosA.position = new Vector3(X(Columns / 2) + 0.8f, 1, MazeZ - Size);
        multi.StartPosB = B.Obj("StartPosB").transform;
        multi.StartPosB.position = new Vector3(X(Columns / 2) - 0.8f, 1, MazeZ - Size);
        multi.WaitingObj = B.Dialog("WaitingObj", canvas);
        B.Txt("WaitingTxt", multi.WaitingObj.transform, "Waiting for an opponent");
        var mapSwipe = B.Add<MainBtn>(B.Obj("MapSwipe", canvas));
        mapSwipe.PlayerSc = mapSC;
        multi.MainBtnSc = mapSwipe;
        multi.YouWin = B.Dialog("YouWin", canvas);
        multi.YouLose = B.Dialog("YouLose", canvas);
        multi.TotwinsGO = B.Dialog("TotwinsGO", canvas);
        multi.TotwinsTxt = B.Txt("TotwinsTxt", multi.TotwinsGO.transform, "");
        multi.TimerTxt = B.Txt("WaitTimerTxt", canvas, "");
        multi.RoomNameTxt = B.Txt("RoomNameTxt", canvas, "");
        multi.ConnecTxt = B.Txt("ConnecTxt", canvas, "Connected");
        multi.ConnecTxt.color = Color.gray;
        var bar = B.Obj("Bar", canvas).transform;
        multi.BarMyKey = Icon("BarMyKey", bar);
        multi.BarOtherKey = Icon("BarOtherKey", bar);
        multi.BarMyIcon = Icon("BarMyIcon", bar);
        multi.BarOtherIcon = Icon("BarOtherIcon", bar);
        multi.ProgresS = B.Add<Slider>(B.Obj("ProgresS", bar));
        // Three progress items are made; the first two start active and the third inactive.
        multi.ProgBarItems = Enumerable.Range(0, 3).Select(i => B.Obj("ProgBarItem" + i, bar, i != 2)).ToList();
        multi.EnemKeyPikSFX = B.Sound(B.Obj("EnemKeyPikSFX"));
        multi.InvisDialogOb = B.Dialog("InvisDialog", canvas);
        multi.MaleP = B.Obj("OpponentMale", active: false);
        multi.FemaleP = B.Obj("OpponentFemale", active: false);
        var auto = multi.automzManager = B.Add<AutoMzManager>(B.Obj("AutoMzManager"));
        auto.Player = m3.Player;
        auto.PlayerCam = m3.PlyerCam;
        multi.ExitDialog = m3.ExitDialog.transform;
        var leave = B.Add<NextLvlBtn>(B.Obj("LeaveBtn", m3.ExitDialog.transform));
        leave.MultipLayer = true;
        leave.MultiManager = multi;
        leave.Loading = m3.Loading;
        leave.ClickSfx = B.Sound(leave.gameObject);

        m3.GameOveMenuMult = B.Dialog("GameOveMenuMult", canvas);
        m3.GoverTimerTxtMult = B.Txt("GoverTimerTxtMult", m3.GameOveMenuMult.transform, "");
        var hide = B.Add<HideGameOver>(B.Obj("HideGameOverBtn", canvas));
        hide.GameOver = m3.GameOveMenuMult;
        hide.TotWins = multi.TotwinsGO;
        var visible = B.Add<ConnecteVisibleMssg>(B.Obj("OpponentBtn", canvas));
        visible.manager = manager;
        visible.managerMulti = multi;

        var botObj = B.Obj("Bot", active: false);
        var bot = B.Add<botPlayer3D>(botObj);
        B.Add<SpriteRenderer>(botObj);
        multi.botPlyrSC3D = bot;
        // The lookup depends on the names "BotStart" and "Cntr" given by Cell above, so renaming
        // either makes Find return null.
        bot.startPos = entry.Find("BotStart/Cntr");
        bot.MaleP = B.Obj("BotMale", botObj.transform, false);
        B.Add<Animator>(bot.MaleP);
        bot.FemaleP = B.Obj("BotFemale", botObj.transform, false);
        B.Add<Animator>(bot.FemaleP);
        // The bot's key icon is the bar's BarOtherKey, and its player icon is BarMyIcon. When the
        // bot plays, its key therefore shows in the opponent's slot.
        bot.BotIcon = Icon("BotIcon", bar).GetComponent<Image>();
        bot.PlayerIcon = multi.BarMyIcon.GetComponent<Image>();
        bot.BotKeyIcon = multi.BarOtherKey.GetComponent<Image>();
        bot.manager = manager;
        bot.MazeGenSC = gen;
        bot.multiManager = multi;
    }

    static Transform Icon(string name, Transform parent)
    {
        var i = B.Img(name, parent, null);
        i.color = Color.gray;
        return i.transform;
    }

    /// <summary>
    /// The race as the screen shows it: the bot's or opponent's position, the key icons and the
    /// connection colour, and the maze (the last row on top: P player, B bot, O opponent, K key,
    /// L locked exit, E open exit, S entrance).
    /// </summary>
    public static string ShowRace()
    {
        var multi = Object.FindObjectOfType<MultiPManager>();
        if (multi == null) return "";
        var gen = multi.MazegenSC;
        // When the generator's list is empty, the cells held by RecreateMaze are used instead.
        var cells = Maze2DScene.Cells(gen.AllCellsLi.Count > 0 ? gen.AllCellsLi : multi.recMazeSc.AllCells);
        var sb = new StringBuilder();
        var bot = multi.botPlyrSC3D;
        // The opponent is the first object whose PhotonView is not owned by this phone.
        var opponent = Host.Objects.FirstOrDefault(g => g.GetComponent<PhotonView>() is PhotonView v && !v.isMine);
        if (bot.gameObject.activeInHierarchy) sb.AppendLine("bot: " + bot.transform.position);
        if (opponent != null) sb.AppendLine("opponent: " + opponent.transform.position);
        if (multi.MaleP.activeSelf || multi.FemaleP.activeSelf) sb.AppendLine("opponent's model: " + (multi.FemaleP.activeSelf ? "girl" : "boy"));
        string Key(Transform icon) => icon.GetComponent<Image>().color == Color.green ? "green" : "gray";
        sb.AppendLine("keys: mine " + Key(multi.BarMyKey) + ", the other's " + Key(multi.BarOtherKey) + "; connected " + (multi.ConnecTxt.color == Color.green ? "(green)" : "(gray)"));
        // With fewer than 18 * 20 = 360 cells the grid could not be indexed row by row, so only
        // the status lines are returned.
        if (cells.Count < Rows * Columns) return sb.ToString().TrimEnd();
        var marks = new Dictionary<int, char>();
        // The key is checked before the exit, and it is marked only while the key object is
        // active.
        for (int i = 0; i < cells.Count; i++)
            if (cells[i].Key && gen.KeyPref.gameObject.activeSelf) marks[i] = 'K';
            else if (cells[i].Exit) marks[i] = gen.LockPref.GetComponent<Collider>().isTrigger ? 'E' : 'L';
        // Marks written later overwrite earlier ones in the same cell, so P wins over B, B over O,
        // and O over K, L or E.
        if (opponent != null) marks[Maze2DScene.CellAt(cells, opponent.transform.position, true)] = 'O';
        if (bot.gameObject.activeInHierarchy) marks[Maze2DScene.CellAt(cells, bot.transform.position, true)] = 'B';
        var player = multi.Myplayer.position;
        // CellAt always returns the nearest cell, even for a point far outside the maze. The
        // player is therefore marked only once past z 10 - 1.75 = 8.25, the far edge of the entry
        // cells. A player still at the start (z 6.5) shows no P.
        if (player.z > MazeZ - Size / 2) marks[Maze2DScene.CellAt(cells, player, true)] = 'P';
        sb.Append(Maze2DScene.Grid(cells, Rows, Columns, marks));
        return sb.ToString();
    }

    /// <summary>`other room NAME`, `other join`, `other send RPC`, `other leave`: what the other phone does.</summary>
    public static string Other(string[] w)
    {
        // w[1] picks the command, and w[2] holds the room name or the RPC text. Any other word
        // falls through to the usage line at the end.
        switch (w[1])
        {
            case "room":
                // A room can be opened only with a maze already published on the server. The new
                // room reuses the last one published, together with the game scene and the
                // "PlayerMulti" prefab.
                if (PhotonServer.LastPublished == null) return "no maze was published on this server yet: create a room and let it build its maze first";
                PhotonServer.AddRoom(w[2], PhotonServer.LastPublished, MultiMenue.SceneNameGame, playerPrefab: "PlayerMulti");
                return "the other phone opened room " + w[2];
            case "join":
                if (PhotonNetwork.room == null) return "this phone is in no room";
                PhotonServer.JoinOther();
                // After joining, a remote "PlayerMulti" is spawned at (0, 2, 0), and it is the
                // object ShowRace and "send" find as not owned by this phone.
                PhotonServer.InstantiateRemote("PlayerMulti", new Vector3(0, 2, 0));
                return "the other phone joined room " + PhotonNetwork.room.Name;
            case "send":
                var view = Host.Objects.Select(g => g.GetComponent<PhotonView>()).FirstOrDefault(v => v != null && !v.isMine);
                if (view == null) return "the other phone has no player here";
                PhotonServer.Deliver(view, w[2]);
                return "the other phone sent " + w[2];
            case "leave":
                // Leaving needs this phone in a room with at least two players, meaning the other
                // phone is in it too.
                if (PhotonNetwork.room == null || PhotonNetwork.room.PlayerCount < 2) return "the other phone is in no room with this one";
                PhotonServer.LeaveOther();
                return "the other phone left";
        }
        return "other: room NAME, join, send StartMatchRPC|KeyCollectedRPC|GameOverRPC, leave";
    }
}

// The 3D level scenes as their scene files hold them: one frame (manager, player with its camera,
// controls, overview panel, dialogs, texts, sounds) and one level builder for every level, in a
// scene (Tutorial = level 0, LvlN) or as the prefab EnvPrefs/N that Manager3D loads in Single.
// A level: a start ground, Maze0, a ground with the checkpoint, Maze1, an end ground with the
// NextLvl pad, all along +z. Each maze is 30 long and 10 wide; its key lies at the end of a bay
// that opens on the right from 8 to 16 in, and its exit gate stands 1 past its far end.
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the 3D scenes' shared frame and the level geometry, and reports the level state for show.
/// </summary>
public static class Level3DScene
{
    /// <summary>
    /// With two mazes, MazeZ places them at z 10 to 40 and z 50 to 80. The grounds lie at z -10 to
    /// 10, 40 to 50 and 80 to 92.
    /// </summary>
    public const int Mazes = 2;
    /// <summary>Where maze i starts along z (10 long grounds lie before, between and after them).</summary>
    public static float MazeZ(int i) => 10 + 40 * i;

    /// <summary>
    /// Tutorial calls this with level 0. Single builds only the frame.
    /// </summary>
    public static void Build(int level) { Frame(false); Level(level); }
    public static void BuildSingle() => Frame(true);

    /// <summary>The frame of every 3D scene; the race (MultiPlayer3D) puts its own button in the exit dialog.</summary>
    public static Manager3D Frame(bool single, bool race = false)
    {
        // The Manager3D and Player tags let objects find each other by tag; Game.Show finds the
        // player by its tag.
        var managerObj = B.Obj("Manager3D", tag: "Manager3D");
        var manager = B.Add<Manager3D>(managerObj);
        manager.loadLvlManager = B.Add<LoadLvlManager>(managerObj);
        manager.LoadLvlBool = single;

        var player = B.Obj("Player", tag: "Player");
        manager.Player = player.transform;
        B.Add<Rigidbody>(player);
        // The player has a Rigidbody and a capsule collider 1.8 high.
        var capsule = B.Add<CapsuleCollider>(player);
        capsule.height = 1.8f;
        B.Add<RayCast>(player).manager = manager;
        var playerSC = B.Add<PlayerSC3D>(player);
        playerSC.manager = manager;
        playerSC.HitPartAnim = B.Add<ParticleSystem>(B.Obj("HitPart", player.transform));
        // Both character models start inactive; the controls receive both below.
        var male = B.Obj("Male", player.transform, false);
        B.Add<Animator>(male);
        var female = B.Obj("Female", player.transform, false);
        B.Add<Animator>(female);
        // The player camera is a child of the player, so it moves with it, and it carries the
        // MainCamera tag.
        var cam = B.Obj("PlayerCam", player.transform, tag: "MainCamera");
        manager.PlyerCam = B.Add<Camera>(cam);
        manager.PlyerCam.orthographic = false;
        B.Add<Animation>(cam);
        B.Add<AudioListener>(cam);
        manager.ClipShade = B.Obj("ClipShade", cam.transform).transform;
        // The solution camera starts inactive; Show reports its position only while it is active.
        var solCam = B.Obj("SolCam", active: false);
        manager.SolCam = B.Add<Camera>(solCam);
        var uiCam = B.Add<Camera>(B.Obj("UICam"));

        var canvas = B.Obj("UiCanvas").transform;
        manager.UiCanvas = canvas;
        manager.TimerTxt = B.Txt("TimerTxt", canvas, "");
        manager.CoinTxt = B.Txt("CoinTxt", canvas, "");
        manager.CoinSFX = B.Sound(B.Obj("CoinSFX"));
        manager.BtnClick = B.Sound(B.Obj("BtnClick"));
        manager.EnterMzFx = B.Sound(B.Obj("EnterMzFx"));
        manager.KeyFx = B.Sound(B.Obj("KeyFx"));
        manager.TonxtLvlFx = B.Sound(B.Obj("TonxtLvlFx"));

        // The controls, off while the overview is shown.
        var main = B.Obj("MainBtns", canvas, false);
        // MainBtns starts inactive, so none of the controls are reachable until a script turns
        // them on.
        manager.MainBtns = main;
        var controls = B.Add<PlayerContro3D>(B.Obj("Controls", canvas));
        manager.PlayerControl = manager.ContrBtnSC = controls;
        controls.manager = manager;
        controls.Player = player.transform;
        controls.UiCAm = uiCam;
        controls.MaleP = male;
        controls.FemaleP = female;
        var walk = B.Obj("WalkBtn", main.transform);
        var stick = B.Add<joystick>(walk);
        // The stick's background is one object shared by the joystick and the controls, hidden at
        // start.
        stick.BgGraphics = controls.BgGraphics = B.Obj("StickBg", canvas, false).transform;
        stick.BtnCntr = B.Obj("StickKnob", canvas).transform;
        stick.UiCAm = uiCam;
        stick.testTxt = B.Txt("testTxt", canvas, "");
        stick.Player = player.transform;
        var walkEvents = B.Add<EventTrigger>(walk);
        // Each press and release reaches the controls first, then the joystick, in the order the
        // listeners are added.
        walkEvents.onPointerDown.AddListener(controls.MouseDown);
        walkEvents.onPointerDown.AddListener(stick.OnMouseDownC);
        walkEvents.onPointerUp.AddListener(controls.OnMouseUp);
        walkEvents.onPointerUp.AddListener(stick.OnMouseUpC);
        controls.Walkbtn = walk;
        // Both turn buttons start inactive and share ClickRotUp on release.
        controls.RighBtn = TurnButton("RightBtn", main.transform, controls.TrnRi, controls.ClickRotUp);
        controls.shadeR = B.Img("shadeR", controls.RighBtn.transform, null);
        controls.LeftBtn = TurnButton("LeftBtn", main.transform, controls.TrnLe, controls.ClickRotUp);
        controls.shadeL = B.Img("shadeL", controls.LeftBtn.transform, null);
        controls.SwipeArea = B.Obj("SwipeArea", main.transform);
        var swipe = B.Add<EventTrigger>(controls.SwipeArea);
        swipe.onPointerDown.AddListener(controls.SwipeD);
        swipe.onPointerUp.AddListener(controls.SwipeUp);
        var camBtn = B.Add<PlayerCamSc3D>(B.Obj("CamBtn", main.transform));
        camBtn.manger = manager;
        camBtn.gameObject.AddComponent<Button>().onClick.AddListener(camBtn.ShowCamCTRl);
        var sol = B.Add<ShowSol3d>(B.Obj("SolBtn", main.transform));
        sol.SolCam = solCam;
        sol.manger = manager;
        manager.KeyIcon = B.Obj("KeyIcon", main.transform, false);

        // The overview: a drag on the panel pans the camera.
        var panel = B.Obj("CamPanel", canvas);
        // CamPanel is active at start, so Show reports the overview as open until it is hidden.
        manager.camCtrl = B.Add<CAmControl3D>(panel);
        manager.camCtrl.manager = manager;
        B.Button("PlayBtn", panel.transform, manager.camCtrl.ExitView);
        B.Button("CloseCamBtn", panel.transform, camBtn.HideCamCTRl);

        var adObj = B.Dialog("AdDialog", canvas);
        var ad = manager.AdsDialog = B.Add<AdDialog>(adObj);
        sol.AdsDialog = adObj;
        ad.manager = manager;
        ad.CoinReqText = B.Txt("CoinReqText", adObj.transform, "");
        ad.PlControls = main;
        ad.CamControls = panel;
        var pay = B.Add<RewardAdsBtn>(B.Obj("PayBtn", adObj.transform));
        pay.PayCoins = true;
        pay.adDialog = ad;
        pay.manager = manager;
        ad.RewardBtnSc = B.Add<RewardAdsBtn>(B.Obj("WatchAdBtn", adObj.transform));
        ad.RewardBtnSc.adDialog = ad;
        ad.RewardBtnSc.manager = manager;
        // This second store is opened from inside the ad dialog, and its price texts go to
        // Manager3D.
        var p = B.Store(canvas, adObj.transform);
        (manager.ProdATxt, manager.ProdBTxt, manager.ProdCTxt, manager.ProdAdsTxt, manager.ProdBPerc, manager.ProdCPerc) = (p[0], p[1], p[2], p[3], p[4], p[5]);
        var closeAd = B.Add<BtnsSc>(B.Obj("CloseAd", adObj.transform));
        closeAd.P1 = adObj;
        var closeAdClick = closeAd.gameObject.AddComponent<Button>().onClick;
        // Closing the ad dialog closes it first, then re-enables the player controls.
        closeAdClick.AddListener(closeAd.CloseParent);
        closeAdClick.AddListener(() => ad.EnDisableControl(true));

        manager.MazeSolvedDlog = B.Dialog("MazeSolvedDlog", canvas);
        var solved = B.Add<MazeSolvedSC>(manager.MazeSolvedDlog);
        B.Add<Animator>(manager.MazeSolvedDlog);
        solved.manager = manager;
        solved.MazeSoved = true;
        solved.CoinSld = B.Add<Slider>(B.Obj("CoinSld", manager.MazeSolvedDlog.transform));
        solved.CoinTxt = B.Txt("SolvedCoinTxt", manager.MazeSolvedDlog.transform, "");
        solved.CoinPercentTxt = B.Txt("CoinPercentTxt", manager.MazeSolvedDlog.transform, "");
        solved.CheckPontMssg = B.Dialog("CheckPontMssg", canvas);
        B.Add<MeesageDis>(solved.CheckPontMssg).MssgShowTime = 3;
        B.Button("ContinueBtn", manager.MazeSolvedDlog.transform, solved.DeActiv);

        var message = B.Dialog("Gmessage", canvas);
        manager.Gmessage = B.Add<MessageDis>(message);
        manager.Gmessage.MssgTxt = B.Txt("MssgTxt", message.transform, "");
        manager.Gmessage.SidePics = B.Obj("SidePics", message.transform).transform;
        // Adds two side pictures, both inactive.
        for (int i = 0; i < 2; i++) B.Obj("SidePic" + i, manager.Gmessage.SidePics, false);

        manager.Loading = B.Dialog("Loading", canvas);
        B.Txt("LoadingTxt", manager.Loading.transform, "Loading...");
        manager.EndLvlsMssg = B.Dialog("EndLvlsMssg", canvas);
        B.Txt("EndLvlsTxt", manager.EndLvlsMssg.transform, "You finished all the levels");
        // This dialog has no parent, so it sits at the scene root rather than on the canvas.
        manager.FinishLvlsFX = B.Dialog("FinishLvlsFX", null);

        manager.ExitDialog = B.Dialog("ExitDialog", canvas);
        // The race returns here, before the No and ToIntro buttons are added, leaving the exit
        // dialog for the race's own button.
        if (race) return manager;
        B.CloseButton("NoBtn", manager.ExitDialog);
        var toIntro = B.Add<NextLevel>(B.Obj("ToIntro", manager.ExitDialog.transform));
        toIntro.LoadingL = manager.Loading;
        toIntro.TimerTxt = manager.TimerTxt.gameObject;
        return manager;
    }

    static GameObject TurnButton(string name, Transform parent, System.Action down, System.Action up)
    {
        var g = B.Obj(name, parent, false);
        var events = B.Add<EventTrigger>(g);
        events.onPointerDown.AddListener(down);
        events.onPointerUp.AddListener(up);
        return g;
    }

    /// <summary>The key message that Manager3D shows on level 1 after the tutorial.</summary>
    public static GameObject KeyMessage()
    {
        // Opened at creation, so the message is visible as soon as the asset is instantiated.
        var g = B.Dialog("KeyMssg", null, true);
        B.Add<MeesageDis>(g).MssgShowTime = 6;
        B.Txt("KeyMssgTxt", g.transform, "Find the key of each maze: it opens the maze's exit gate");
        return g;
    }

    /// <summary>A box collider, its centre at `at` (local) and this size.</summary>
    public static GameObject Box(string name, Transform parent, Vector3 at, Vector3 size, string tag = null, bool trigger = false)
    {
        var g = B.Obj(name, parent, tag: tag);
        g.transform.localPosition = at;
        var box = B.Add<BoxCollider>(g);
        box.size = size;
        box.isTrigger = trigger;
        // Triggers go on layer 2, Unity's built-in Ignore Raycast layer.
        if (trigger) g.layer = 2;
        return g;
    }

    static void Walls(Transform parent, float z0, float z1)
    {
        // The walls stand at x ±5.25 and are 0.5 thick, so their inner faces line the 10-wide
        // floor. They are 3 high with their base at y 0. Walls(-10, 10) gives one 20 long, centred
        // at z 0.
        Box("WallL", parent, new Vector3(-5.25f, 1.5f, (z0 + z1) / 2), new Vector3(0.5f, 3, z1 - z0), "Block");
        Box("WallR", parent, new Vector3(5.25f, 1.5f, (z0 + z1) / 2), new Vector3(0.5f, 3, z1 - z0), "Block");
    }

    /// <summary>Level n: its mazes, coins, grounds, checkpoint, NextLvl pad and camera settings.</summary>
    public static GameObject Level(int n)
    {
        var root = B.Obj("Level");
        var env = B.Add<LvlEnvSC>(root);
        env.SkyMat = new Material { name = "Sky" + n };
        env.PlayerStartPos = new Vector3(0, 1, 0);
        env.CamStartPos = new Vector3(0, 20, -25);
        env.CamStartAngl = new Vector3(45, 0, 0);
        env.CamAnim = "";
        env.CamClippDist = 120;
        env.CamLowPos = new Vector3(0, 3, -5);
        env.CamLowRot = new Vector3(20, 0, 0);
        env.SolCamLimitsPos = new Vector3(5, 0, 90);
        env.SolCamLimitsNeg = new Vector3(-5, 0, -25);
        env.SolCamSttng = new Vector3(18, 40, 0);
        env.SolCamYRot = new System.Collections.Generic.List<float>();
        env.MazesP = B.Obj("MazesP", root.transform).transform;
        env.CoinsP = B.Obj("CoinsP", root.transform).transform;
        for (int i = 0; i < Mazes; i++) Maze(env, i);

        // The grounds before, between and after the mazes; level 11 has a hole in its start ground.
        var grounds = B.Obj("Grounds", root.transform).transform;
        // In level 11 the start ground is split into StartA (x -2 to 5, z -10 to 10), StartB (x -5
        // to -2, z -10 to 2) and StartC (x -5 to -2, z 6 to 10).
        if (n == 11)
        {
            Box("StartA", grounds, new Vector3(1.5f, -0.5f, 0), new Vector3(7, 1, 20));
            Box("StartB", grounds, new Vector3(-3.5f, -0.5f, -4), new Vector3(3, 1, 12));
            Box("StartC", grounds, new Vector3(-3.5f, -0.5f, 8), new Vector3(3, 1, 4));
            // Under the hole at x -5..-2, z 2..6, reaching up to where the player walks.
            var fall = Box("FallZone", root.transform, new Vector3(-3.5f, 0, 4), new Vector3(3, 8, 4), trigger: true);
            // The fall zone spans y -4 to 4 over the hole.
            B.Add<lvl11SC>(fall).lvlManager = env;
        }
        else Box("Start", grounds, new Vector3(0, -0.5f, 0), new Vector3(10, 1, 20));
        // Between covers z 40 to 50, and End covers z 80 to 92, matching the Walls calls below.
        Box("Between", grounds, new Vector3(0, -0.5f, 45), new Vector3(10, 1, 10));
        Box("End", grounds, new Vector3(0, -0.5f, 86), new Vector3(10, 1, 12));
        Walls(grounds, -10, 10);
        Walls(grounds, 40, 50);
        Walls(grounds, 80, 92);
        // The back and end walls close the level at z -10.5 to -10 and z 92 to 92.5.
        Box("BackWall", grounds, new Vector3(0, 1.5f, -10.25f), new Vector3(10, 3, 0.5f), "Block");
        Box("EndWall", grounds, new Vector3(0, 1.5f, 92.25f), new Vector3(10, 3, 0.5f), "Block");

        env.CheckPoints = B.Obj("CheckPoints", root.transform).transform;
        // The single checkpoint stands on the Between ground at z 46.
        B.Obj("CP1", env.CheckPoints).transform.localPosition = new Vector3(0, 1, 46);
        // The NextLvl pad is a trigger 4 wide spanning z 85 to 87, on the End ground.
        B.Add<ToNextLvl3D>(Box("NextLvl", root.transform, new Vector3(0, 1, 86), new Vector3(4, 2, 2), trigger: true)).lvlManager = env;

        if (n == 1) B.Add<CircLvl1>(root);
        if (n == 10)
        {
            // Level 10 also gets two pointers under a Pointers object.
            env.Dungen = B.Add<DungenLvlSC>(B.Obj("Pointers", root.transform));
            env.Dungen.Pointers = Enumerable.Range(0, 2).Select(i => B.Obj("Pointer" + i, env.Dungen.transform)).ToArray();
        }
        return root;
    }

    /// <summary>Maze i: its floor (the root's colliders), walls, the key in the right bay, the exit gate, the top-view pad and the coins.</summary>
    static void Maze(LvlEnvSC env, int i)
    {
        // Children of the maze take the maze's z from their parent. The coins go under CoinsP
        // instead, so their positions add z themselves.
        float z = MazeZ(i);
        var maze = B.Obj("Maze" + i, env.MazesP);
        maze.transform.localPosition = new Vector3(0, 0, z);
        var floor = B.Add<BoxCollider>(maze);
        // The main floor covers local x -5 to 5 and z 0 to 30, with its top at y 0.
        floor.center = new Vector3(0, -0.5f, 15);
        floor.size = new Vector3(10, 1, 30);
        var bayFloor = B.Add<BoxCollider>(maze);
        // The bay floor covers x 5 to 11.5 and z 8 to 16.
        bayFloor.center = new Vector3(8.25f, -0.5f, 12);
        bayFloor.size = new Vector3(6.5f, 1, 8);
        var t = maze.transform;
        Box("WallL", t, new Vector3(-5.25f, 1.5f, 15), new Vector3(0.5f, 3, 30), "Block");
        // The right wall is split into z 0 to 8 and z 16 to 30, leaving the gap at 8 to 16 that
        // opens into the bay.
        Box("WallR1", t, new Vector3(5.25f, 1.5f, 4), new Vector3(0.5f, 3, 8), "Block");
        Box("WallR2", t, new Vector3(5.25f, 1.5f, 23), new Vector3(0.5f, 3, 14), "Block");
        // The bay sides lie at z 7.5 to 8 and 16 to 16.5; its back lies at x 11.5 to 12.
        Box("BaySide1", t, new Vector3(8.25f, 1.5f, 7.75f), new Vector3(6.5f, 3, 0.5f), "Block");
        Box("BaySide2", t, new Vector3(8.25f, 1.5f, 16.25f), new Vector3(6.5f, 3, 0.5f), "Block");
        Box("BayBack", t, new Vector3(11.75f, 1.5f, 12), new Vector3(0.5f, 3, 8), "Block");

        var key = B.Obj("Key" + i, t);
        key.transform.localPosition = new Vector3(9.5f, 1, 12);
        // The key's trigger spans x 9 to 10 and the bay's full z 8 to 16, so the player has to
        // walk deep into the bay to reach it.
        B.Add<KeySc3D>(Box("KeyTrigger", key.transform, Vector3.zero, new Vector3(1, 2, 8), trigger: true)).lvlEnvsc = env;
        // The exit gate spans local z 31 to 32, which is 41 to 42 in the world for maze 0. It is
        // 10 wide, 4 high and tagged Ex.
        Box("Exit" + i, t, new Vector3(0, 2, 31.5f), new Vector3(10, 4, 1), "Ex");
        // The top-view pad is a trigger just inside the maze's entrance, on the left.
        var top = B.Add<ShowMz>(Box("TopView" + i, t, new Vector3(-3.5f, 1, 1.5f), new Vector3(2, 2, 2), trigger: true));
        top.lvlenv = env;
        // The top-view camera looks straight down over the maze's middle: for maze 1 it sits at
        // (0, 35, 65).
        top.TopViewcampos = new Vector3(0, 35, z + 15);
        top.TopViewcamRot = new Vector3(90, 0, 0);

        var coins = B.Obj("Coins" + i, env.CoinsP).transform;
        // The fourth coin stands in the bay at x 6.5.
        var at = new[] { new Vector3(0, 1, 3), new Vector3(0, 1, 6), new Vector3(0, 1, 9), new Vector3(6.5f, 1, 12), new Vector3(0, 1, 18), new Vector3(0, 1, 24) };
        // Maze 0 takes the first 5 coins and maze 1 all 6.
        foreach (var p in at.Take(5 + i))
            Box("Coin", coins, p + new Vector3(0, 0, z), new Vector3(0.6f, 0.6f, 0.6f), "Coin", true);
    }

    /// <summary>The player's yaw, the camera's position, the solution camera, the overview or the controls shown, and the current maze's key, exit and the NextLvl pad.</summary>
    public static string Show()
    {
        var manager = Object.FindObjectOfType<Manager3D>();
        // Returns nothing until a level environment is set, for instance in Single before its
        // level loads.
        if (manager == null || manager.lvlEnvSc == null) return "";
        var sb = new StringBuilder();
        // The yaw is rounded to whole degrees.
        sb.AppendLine("yaw: " + System.Math.Round(manager.Player.eulerAngles.y) + ", camera: " + manager.PlyerCam.transform.position);
        if (manager.SolCam.gameObject.activeSelf) sb.AppendLine("solution camera: " + manager.SolCam.transform.position);
        // While the overview is shown, only that is reported. Otherwise the active children of
        // MainBtns are listed.
        sb.AppendLine(manager.camCtrl.gameObject.activeSelf ? "overview (CamPanel) open"
            : "controls: " + string.Join(", ", manager.MainBtns.transform.Cast<Transform>().Where(c => c.gameObject.activeInHierarchy).Select(c => c.name)));
        // Once MazeCompletedI reaches MazeCount there is no current maze, so no maze line is
        // added. GetChild relies on the mazes being added to MazesP in index order, as the Maze
        // calls in Level do.
        var maze = manager.MazeCompletedI < manager.MazeCount ? manager.lvlEnvSc.MazesP.GetChild(manager.MazeCompletedI) : null;
        // The key is reported as "taken" once its object is inactive.
        if (maze?.Find("Key" + manager.MazeCompletedI) is Transform key)
            sb.AppendLine("maze " + manager.MazeCompletedI + ": key " + (key.gameObject.activeSelf ? key.position.ToString() : "taken")
                + ", exit " + maze.Find("Exit" + manager.MazeCompletedI).position);
        // The pad is looked up directly under the level root, where Level puts it.
        if (manager.lvlEnvSc.transform.Find("NextLvl") is Transform pad) sb.AppendLine("next level pad: " + pad.position);
        return sb.ToString().TrimEnd();
    }
}

// The Maze2D scene as its scene file holds it: the camera, the maze manager and generator with the
// cell, track and hazard prefabs, the player with its arrows, the swipe area, hint and reminder,
// messages, timer and level texts, the exit shade, the game-over menu and the internet check.
// Show draws the maze: one character per cell, the last (exit) row on top.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Maze2DScene
{
    const float Half = 1.75f;
    static readonly string[] Arrows = { "up", "down", "right", "left" };

    public static void Build()
    {
        var cam = B.Obj("Main Camera", tag: "MainCamera");
        var camera = B.Add<Camera>(cam);
        B.Add<AudioListener>(cam);
        cam.transform.position = new Vector3(0, 0, -10);

        var managerObj = B.Obj("Manager");
        var manager = B.Add<managerSC>(managerObj);
        manager.MainCam = camera;
        var gen = B.Add<MazeGen>(B.Obj("MazeGen"));
        manager.MazeGenSc = gen;
        gen.manger = manager;
        gen.Cam = camera;
        gen.Thriller = true;
        gen.MazeP = B.Obj("Maze").transform;
        gen.MazeP.localEulerAngles = new Vector3(-90, 0, 0);
        gen.CellPref = Host.BuildAsset(Cell);
        gen.MazeColors = new List<Color> { new Color(0.2f, 0.5f, 0.9f), new Color(0.9f, 0.4f, 0.2f), new Color(0.3f, 0.8f, 0.4f) };
        var key = B.Obj("Key");
        B.Add<SpriteRenderer>(key);
        B.Add<Animator>(key);
        gen.KeyPref = key.transform;
        gen.LockPref = B.Obj("Lock").transform;
        B.Add<SpriteRenderer>(gen.LockPref.gameObject);
        gen.Entrance = B.Obj("Entrance").transform;

        var player = B.Obj("Player", tag: "Player");
        var playerSC = B.Add<PlayerSC>(player);
        B.Add<SpriteRenderer>(player);
        manager.PlayerAnim = B.Add<Animator>(player);
        B.Add<Rigidbody2D>(player).isKinematic = true;
        B.Add<BoxCollider2D>(player).isTrigger = true;
        manager.Player = player.transform;
        gen.playersc = playerSC;
        playerSC.manager = manager;
        playerSC.MazeGenSC = gen;
        playerSC.TrackPref = Host.BuildAsset(() =>
        {
            var track = B.Obj("Track");
            B.Add<SpriteRenderer>(track).size = new Vector2(0, 0.5f);
            return track;
        });
        playerSC.TracksP = B.Obj("Tracks").transform;
        playerSC.ArrowsL = Arrows.Select(a => B.Add<Animator>(B.Obj("Arrow" + a, player.transform))).ToList();
        playerSC.TrailTr = B.Obj("Trail", player.transform);
        playerSC.StepSFX = B.Sound(B.Obj("StepSFX"));
        playerSC.ObstSFX = B.Sound(B.Obj("ObstSFX"));

        var canvas = B.Obj("Canvas").transform;
        playerSC.ManualBtn = B.Obj("ManualBtn", canvas, false);
        var swipe = B.Obj("SwipeArea", canvas);
        swipe.transform.position = new Vector3(0, -1000, 0);
        B.Add<BoxCollider2D>(swipe).size = new Vector2(100, 100);
        B.Add<MainBtn>(swipe).PlayerSc = playerSC;
        manager.MainBtnTr = swipe.transform;

        // Hazard prefabs: their scripts are off until the manager turns them on.
        manager.MonsterP = B.Obj("Hazards").transform;
        manager.MonsterPref = Host.BuildAsset(() => Monster(gen));
        manager.FirePref = Host.BuildAsset(() => Fire("Fire", gen, false));
        manager.BFirePref = Host.BuildAsset(() => Fire("BlueFire", gen, true));

        var hintObj = B.Obj("HintBtn", canvas);
        var hint = B.Add<Hint>(hintObj);
        manager.Hintsc = hint;
        hint.manager = manager;
        hint.mazeGenSc = gen;
        hint.HintTime = 60;
        hint.HintP = B.Obj("HintP", canvas).transform;
        hint.hintSFX = B.Sound(hintObj);
        hint.AdsDialog = B.Dialog("HintAdDialog", canvas);
        var watch = B.Button("WatchAdBtn", hint.AdsDialog.transform, manager.ShowRewardAd);
        watch.GetComponent<Button>().onClick.AddListener(() => hint.AdsDialog.SetActive(false));
        B.CloseButton("CloseHintAd", hint.AdsDialog);
        B.Add<HIntMssg>(B.Obj("HintReminder", canvas)).Targ1 = B.Dialog("HintReminderMssg", canvas);

        manager.GMssg = B.Dialog("GMssg", canvas);
        B.Add<MeesageDis>(manager.GMssg);
        manager.GmssgTxt = B.Add<TextMeshProUGUI>(B.Obj("GmssgTxt", manager.GMssg.transform));

        manager.TimrTxt = B.Txt("TimrTxt", canvas, "");
        manager.lvlTxt = B.Txt("lvlTxt", canvas, "");
        var shade = B.Obj("ExitShade");
        B.Add<SpriteRenderer>(shade);
        B.Add<SpriteRenderer>(B.Obj("ExitOpen", shade.transform)).enabled = false;
        manager.ExitShade = shade.transform;
        manager.KeyCollect = B.Sound(B.Obj("KeyCollect"));
        manager.GameOveSFX = B.Sound(B.Obj("GameOveSFX"));

        manager.GameOveMenu = B.Dialog("GameOverMenu", canvas);
        manager.GoverTimerTxt = B.Txt("GoverTimerTxt", manager.GameOveMenu.transform, "");
        var next = B.Add<NextLvlBtn>(B.Obj("NextMazeBtn", manager.GameOveMenu.transform));
        next.Loading = B.Dialog("Loading", canvas);
        B.Txt("LoadingTxt", next.Loading.transform, "Loading...");
        next.ClickSfx = B.Sound(next.gameObject);

        var check = B.InternetCheck(canvas, cam);
        check.manager = manager;
        check.mainBtn = swipe;
    }

    /// <summary>The cell prefab: the centre (layer 14) and four walls (layer 9, tag wl) 3.5 units apart from cell to cell.</summary>
    static GameObject Cell()
    {
        var cell = B.Obj("Cell");
        // Turned back up from the maze's -90 degrees, so the sprites face the camera.
        cell.transform.localEulerAngles = new Vector3(90, 0, 0);
        var sc = B.Add<CellSC>(cell);
        var centre = Part("Cntr", cell, Vector3.zero, new Vector2(1, 1), 14);
        sc.CenterSP = centre.GetComponent<SpriteRenderer>();
        sc.CenterSP.enabled = false;
        sc.Up = Part("U", cell, new Vector3(0, Half, 0), new Vector2(2 * Half, 0.2f), 9);
        sc.Dn = Part("D", cell, new Vector3(0, -Half, 0), new Vector2(2 * Half, 0.2f), 9);
        sc.Le = Part("L", cell, new Vector3(-Half, 0, 0), new Vector2(0.2f, 2 * Half), 9);
        sc.Ri = Part("R", cell, new Vector3(Half, 0, 0), new Vector2(0.2f, 2 * Half), 9);
        return cell;
    }

    static GameObject Part(string name, GameObject cell, Vector3 at, Vector2 size, int layer)
    {
        var g = B.Obj(name, cell.transform, tag: layer == 9 ? "wl" : null);
        g.layer = layer;
        g.transform.localPosition = at;
        B.Add<SpriteRenderer>(g);
        B.Add<BoxCollider2D>(g).size = size;
        return g;
    }

    static GameObject Hazard(string name)
    {
        var g = B.Obj(name, tag: "Obst");
        B.Add<SpriteRenderer>(g);
        B.Add<BoxCollider2D>(g).isTrigger = true;
        return g;
    }

    static GameObject Monster(MazeGen gen)
    {
        var monster = B.Add<MonsterSC>(Hazard("Monster"));
        monster.MazeGenSc = gen;
        monster.enabled = false;
        return monster.gameObject;
    }

    /// <summary>A fire: its flare clip turns the collider on, and the clip's event one second later turns it off.</summary>
    static GameObject Fire(string name, MazeGen gen, bool blue)
    {
        var g = Hazard(name);
        g.GetComponent<BoxCollider2D>().enabled = false;
        B.Add<Animator>(g).AddEvent(blue ? "BlFire" : "Fire", 1, "DisableColl");
        var fire = B.Add<FireSC>(g);
        fire.MazeGenSc = gen;
        fire.Bfire = blue;
        fire.enabled = false;
        return g;
    }

    /// <summary>
    /// The maze as the screen shows it, rows from the last (exit) row down to row 0: walls `|` and
    /// `-`, and in the cells (the first that applies) P player, M monster, K key, L locked exit,
    /// E exit, F fire, S entrance, * a green hint cell. Then the tracks laid and the arrows shown
    /// at the player's last stop.
    /// </summary>
    public static string Show()
    {
        var gen = Object.FindObjectOfType<MazeGen>();
        if (gen == null || gen.AllCellsLi.Count == 0) return "";
        var cells = Cells(gen.AllCellsLi);
        var marks = new Dictionary<int, char>();
        void Mark(IEnumerable<GameObject> objects, char c)
        {
            foreach (var g in objects) marks[CellAt(cells, g.transform.position)] = c;
        }
        Mark(Host.Objects.Where(g => g.GetComponent<FireSC>() is FireSC f && f.enabled), 'F');
        for (int i = 0; i < cells.Count; i++)
            if (cells[i].Key) marks[i] = 'K';
            else if (cells[i].Exit) marks[i] = gen.KeyB ? 'L' : 'E';
        Mark(Host.Objects.Where(g => g.GetComponent<MonsterSC>() is MonsterSC m && m.enabled), 'M');
        Mark(Host.Objects.Where(g => g.GetComponent<PlayerSC>() != null), 'P');
        var sb = new StringBuilder(Grid(cells, gen.Rows, gen.Clmns, marks));
        if (gen.playersc.TracksP.childCount > 0) sb.AppendLine().Append("tracks: " + gen.playersc.TracksP.childCount);
        var arrows = gen.playersc.ArrowsL;
        float last = arrows.Max(a => a.LastPlayed == null ? -1 : a.PlayedAt);
        if (last >= 0)
            sb.AppendLine().Append("arrows: " + string.Join(", ", Enumerable.Range(0, 4).Where(i => arrows[i].LastPlayed != null && arrows[i].PlayedAt == last).Select(i => Arrows[i])));
        return sb.ToString();
    }

    public static List<CellSC> Cells(List<Transform> all) => all.Select(t => t.GetComponent<CellSC>()).ToList();

    /// <summary>The walls that stand (shown) and the marks given; unmarked cells show S for the entrance and * for a green hint cell.</summary>
    public static string Grid(List<CellSC> cells, int rows, int columns, Dictionary<int, char> marks)
    {
        var sb = new StringBuilder();
        for (int r = rows - 1; r >= 0; r--)
        {
            var top = new StringBuilder("+");
            var mid = new StringBuilder();
            for (int c = 0; c < columns; c++)
            {
                int i = r * columns + c;
                var cell = cells[i];
                top.Append(Wall(cell.Up) ? "-+" : " +");
                mid.Append(Wall(cell.Le) ? '|' : ' ');
                mid.Append(marks.TryGetValue(i, out var m) ? m : cell.Entrance ? 'S' : cell.CenterSP.enabled && cell.CenterSP.color == Color.green ? '*' : ' ');
            }
            mid.Append(Wall(cells[r * columns + columns - 1].Ri) ? '|' : ' ');
            sb.AppendLine(top.ToString()).AppendLine(mid.ToString());
        }
        sb.Append('+');
        for (int c = 0; c < columns; c++) sb.Append(Wall(cells[c].Dn) ? "-+" : " +");
        return sb.ToString();
    }

    static bool Wall(GameObject w) => w.activeSelf && (w.GetComponent<SpriteRenderer>() is not SpriteRenderer s || s.enabled);

    /// <summary>The cell whose centre is nearest to a point, in x and y (a 3D maze's floor: x and z).</summary>
    public static int CellAt(List<CellSC> cells, Vector3 p, bool floor = false)
    {
        int best = 0;
        float d = float.MaxValue;
        for (int i = 0; i < cells.Count; i++)
        {
            var c = cells[i].CenterSP.transform.position;
            float dy = floor ? c.z - p.z : c.y - p.y;
            float e = (c.x - p.x) * (c.x - p.x) + dy * dy;
            if (e < d) { d = e; best = i; }
        }
        return best;
    }
}

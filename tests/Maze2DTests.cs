// The 2D maze's jobs, run as a player reaches them: Game.Start("Intro"), Next, then drags on the
// swipe area, taps and waiting.
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds its maze from a fixed seed through Start2D and reads cells, open sides and the
/// player's cell through the helpers below. Directions are indexed by the drag vectors in Swipes: 0
/// is +y, 1 is -y, 2 is +x and 3 is -x.
/// </summary>
public class Maze2DTests
{
    /// <summary>A fresh launch at Intro with a medium maze (16 rows of 10) and these prefs, then Next.</summary>
    static MazeGen Start2D(int seed, params (string key, int value)[] prefs)
    {
        PlayerPrefs.UseFile(null);
        PlayerPrefs.SetInt("FRun", 1);
        PlayerPrefs.SetInt("Diffc", 1);
        // Rw 16 and Cl 10 give the 160 cells the first test counts. A caller passing ("Rw", 32)
        // and ("Cl", 20) gets 640 instead.
        PlayerPrefs.SetInt("Rw", 16);
        PlayerPrefs.SetInt("Cl", 10);
        // Caller prefs are written after the defaults, so a caller's value replaces the default
        // for the same key.
        foreach (var (k, v) in prefs) PlayerPrefs.SetInt(k, v);
        // The seed is set before Game.Start, so it picks the maze repeatably. PlainWithKey and the
        // fixed seeds in the tests depend on this.
        Random.InitState(seed);
        Game.Start("Intro");
        Game.Tap("NextBtn");
        // The generator is looked up only after Next, once the maze scene is built.
        return Object.FindObjectOfType<MazeGen>();
    }

    /// <summary>The plain mode (no hazards) with a key: the first seed that gives one.</summary>
    static MazeGen PlainWithKey(params (string key, int value)[] prefs)
    {
        // Seeds are tried from 1 upward with no upper bound until one yields a key, and each try
        // is a full relaunch. The first test shows that seeds 1 to 8 include both outcomes.
        for (int seed = 1; ; seed++)
        {
            // Classic is appended last, so it wins over any Classic value the caller passes.
            var gen = Start2D(seed, prefs.Append(("Classic", 1)).ToArray());
            if (gen.KeyB) return gen;
        }
    }

    static T On<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static bool Open(string name) => GameObject.Find(name) != null;
    static string Message => On<TextMeshProUGUI>("GmssgTxt").text;
    static List<CellSC> Cells(MazeGen gen) => Maze2DScene.Cells(gen.AllCellsLi);
    static Vector3 PlayerAt(MazeGen gen) => gen.playersc.transform.position;
    /// <summary>
    /// PlayerCell maps the player's world position onto a cell index. Find returns -1 when no cell
    /// matches, as List.FindIndex does.
    /// </summary>
    static int PlayerCell(MazeGen gen) => Maze2DScene.CellAt(Cells(gen), PlayerAt(gen));
    static int Find(MazeGen gen, System.Func<CellSC, bool> what) => Cells(gen).FindIndex(c => what(c));

    /// <summary>
    /// Ways gives the open sides of cell i, keyed by direction 0 to 3, with the index of the cell
    /// reached that way as the value. The lookups Ways(gen, cell)[dir] below use it this way.
    /// </summary>
    static Dictionary<int, int> Ways(MazeGen gen, int i) => Route.Ways(Cells(gen), gen.Clmns, i);

    /// <summary>
    /// Back pairs each direction with its opposite: 0 with 1 and 2 with 3.
    /// </summary>
    static readonly int[] Back = { 1, 0, 3, 2 };
    /// <summary>
    /// Each swipe is 100 pixels, twice the 50-pixel threshold the drag test relies on.
    /// </summary>
    static readonly Vector2[] Swipes = { new Vector2(0, 100), new Vector2(0, -100), new Vector2(100, 0), new Vector2(-100, 0) };

    /// <summary>A drag of 100 pixels on the swipe area, then frames until the player stands still.</summary>
    static void Move(MazeGen gen, int dir)
    {
        Game.Drag("SwipeArea", 500, 500, 500 + Swipes[dir].x, 500 + Swipes[dir].y);
        Vector3 p;
        // The position is sampled, then 0.25 s is run and the position is compared again. The loop
        // ends only after a 0.25 s step with no movement, so a walk down a long corridor takes
        // several rounds.
        do { p = PlayerAt(gen); Host.Run(0.25f); } while (p != PlayerAt(gen));
    }

    /// <summary>Drags along the one route through the maze until the player stands on the cell.</summary>
    static void WalkTo(MazeGen gen, int target)
    {
        // One drag can carry the player through a whole corridor, so far fewer moves than cells
        // are needed. The cap of 100 ends the loop, and the assert below then reports the miss.
        for (int n = 0; n < 100 && PlayerCell(gen) != target; n++)
            Move(gen, Route.FirstStep(Cells(gen), gen.Clmns, PlayerCell(gen), target).dir);
        Assert.Equal(target, PlayerCell(gen));
    }

    [Fact]
    public void Maze_HasItsSize_EntranceExitKeyAndLock_TheLevelTheHeroAndAFittedCamera()
    {
        // A stored lvl_1 of 3 is shown as "Lvl 4", one above the stored value, and CharS 1 selects
        // the Char1_1 sprite.
        var gen = Start2D(1, ("lvl_1", 3), ("CharS", 1));
        var cells = Cells(gen);
        Assert.Equal(160, cells.Count);
        // With 10 columns, the entrance is cell 5 of the first row, and the player starts on its
        // centre.
        Assert.True(cells[5].Entrance);
        Assert.True(cells[5].CenterSP.transform.position == PlayerAt(gen));
        int exit = Assert.Single(Enumerable.Range(0, 160), i => cells[i].Exit);
        // Cells 150 to 159 form the last of the 16 rows, so the exit must lie on that row.
        Assert.True(exit >= 150);
        int key = Assert.Single(Enumerable.Range(0, 160), i => cells[i].Key);
        Assert.True(cells[key].CenterSP.transform.position == gen.KeyPref.position);
        // The lock sits 0.41 units above the exit's Up wall.
        Assert.True(cells[exit].Up.transform.position + new Vector3(0, 0.41f, 0) == gen.LockPref.position);
        Assert.Equal("Lvl 4", On<Text>("lvlTxt").text);
        Assert.Equal("Char1_1", gen.playersc.GetComponent<SpriteRenderer>().sprite.name);
        // The expected size is 10 * 5 / (10 * 0.5859375) + 1 = 50 / 5.859375 + 1, about 9.533,
        // checked to three decimals.
        Assert.Equal(10 * 5 / (10 * 0.5859375f) + 1, Camera.main.orthographicSize, 3);
        // Cell 8 * 10 + 5 = 85 is row 8, column 5, and the camera's x must equal that cell's x.
        Assert.Equal(cells[8 * 10 + 5].transform.position.x, Camera.main.transform.position.x, 3);
        Assert.Equal(18.8f, Camera.main.transform.position.y, 3);
        // Without Classic, the manager holds hazards and a trail is shown.
        Assert.NotEmpty(Object.FindObjectOfType<managerSC>().MonsterP);
        Assert.True(Open("Trail"));

        // The plain mode: no hazards, no trail, and a key about half of the time.
        var keys = new List<bool>();
        // Eight seeds are run in Classic mode. Each must have no hazards and no trail, and exactly
        // one key cell when KeyB is set, none otherwise.
        for (int seed = 1; seed <= 8; seed++)
        {
            gen = Start2D(seed, ("Classic", 1));
            Assert.Empty(Object.FindObjectOfType<managerSC>().MonsterP);
            Assert.False(Open("Trail"));
            keys.Add(gen.KeyB);
            Assert.Equal(gen.KeyB ? 1 : 0, Cells(gen).Count(c => c.Key));
        }
        // Both outcomes must occur among the eight seeds, so the key is neither always nor never
        // placed.
        Assert.Contains(true, keys);
        Assert.Contains(false, keys);
    }

    [Fact]
    public void MazeGeneration_ReachesEveryCell_OpensOneExitOnTheLastRow_AndHidesTheKeyAtTheEndOfTheLongestOtherPath()
    {
        // 32 rows of 20 give 640 cells, and with 20 columns the entrance becomes cell 10.
        var gen = Start2D(7, ("Diffc", 4), ("Rw", 32), ("Cl", 20));
        var cells = Cells(gen);
        Assert.Equal(640, cells.Count);
        // A breadth-first search runs from the entrance over open sides. Reaching all 640 cells
        // shows the maze is connected.
        var seen = new HashSet<int> { 10 };
        var queue = new Queue<int>(seen);
        while (queue.Count > 0)
            foreach (var next in Ways(gen, queue.Dequeue()).Values)
                if (seen.Add(next)) queue.Enqueue(next);
        Assert.Equal(640, seen.Count);

        int exit = Assert.Single(Enumerable.Range(0, 640), i => cells[i].Exit);
        // Cells 620 to 639 form the last row.
        Assert.True(exit >= 620);
        Assert.Equal(10, gen.SolutionIndx.First());
        Assert.Equal(exit, gen.SolutionIndx.Last());

        // The solution path is dropped by its index. The key path must be as long as the longest
        // remaining path, and ties are allowed because only counts are compared.
        var others = gen.AllPaths.Where((p, i) => i != gen.SolPathIndx).ToList();
        int longest = others.Max(p => p.Count);
        Assert.Equal(longest, gen.AllPaths[gen.KeypathIdx].Count);
        Assert.NotEqual(gen.SolPathIndx, gen.KeypathIdx);
        Assert.Equal(gen.AllPaths[gen.KeypathIdx].Last(), gen.KeyCllIndx);
        Assert.True(cells[gen.KeyCllIndx].Key);
        // A single open side makes the key cell a dead end.
        Assert.Single(Ways(gen, gen.KeyCllIndx));
    }

    [Fact]
    public void Drag_WalksTheCorridorToTheNextJunction_LayingTracks_AndGoingBackTakesThemUp()
    {
        var gen = PlainWithKey();
        var start = PlayerAt(gen);
        // A drag in direction 1 from the entrance moves nothing and lays no track.
        Move(gen, 1);
        Assert.True(start == PlayerAt(gen));
        Assert.Empty(gen.playersc.Tracks);
        // A drag let go short of 50 pixels moves nothing, also when the pointer later goes on elsewhere.
        var from = new Vector2(960, 540) - Swipes[Ways(gen, 5).Keys.First()];
        // The start point plus the swipe vector is (960, 540). A pointer that later reaches that
        // point would span a full swipe in an open direction, so the player staying put shows the
        // 20-pixel drag alone decided.
        Game.Drag("SwipeArea", from.x, from.y, from.x + 20, from.y + 20);
        Game.Tap("HintBtn");
        Host.Run(1);
        Assert.True(start == PlayerAt(gen));

        // The walk goes on while a cell has one way on, besides the way back, and stops at the next junction or dead end.
        (int cell, int dir, int segments) Corridor(int cell, int dir)
        {
            // Corridor follows the maze from cell in dir, counting the cells entered. It stops at
            // a cell with other than one onward side besides the way back, or at the exit or key.
            // For example, two single-way cells followed by a fork give segments 3 at the fork.
            for (int segments = 1; ; segments++)
            {
                cell = Ways(gen, cell)[dir];
                var on = Ways(gen, cell).Keys.Where(d => d != Back[dir]).ToList();
                if (on.Count != 1 || Cells(gen)[cell].Exit || Cells(gen)[cell].Key) return (cell, dir, segments);
                dir = on[0];
            }
        }
        var there = Corridor(5, Ways(gen, 5).Keys.First());
        Move(gen, Ways(gen, 5).Keys.First());
        Assert.Equal(there.cell, PlayerCell(gen));
        // One track is laid per corridor segment, each as a child of TracksP.
        Assert.Equal(there.segments, gen.playersc.Tracks.Count);
        Assert.Equal(there.segments, gen.playersc.TracksP.childCount);
        var ahead = Ways(gen, there.cell).Keys.Where(d => d != Back[there.dir]).ToList();
        Assert.True(ahead.Count > 1);
        // At the junction, only the onward directions play their Arrow animation.
        for (int d = 0; d < 4; d++) Assert.Equal(ahead.Contains(d), gen.playersc.ArrowsL[d].LastPlayed == "Arrow");

        // Straight back, each step takes up the last track; past the entrance new ones are laid.
        var back = Corridor(there.cell, Back[there.dir]);
        // Going back, the corridor runs past the start cell, so back.segments counts the way home
        // and beyond.
        Move(gen, Back[there.dir]);
        Assert.Equal(back.cell, PlayerCell(gen));
        // The first there.segments steps each take up a track, and the rest lay new ones. For
        // example, there 4 and back 6 leaves 2 tracks.
        Assert.Equal(back.segments - there.segments, gen.playersc.Tracks.Count);
        Assert.Equal(back.segments - there.segments, gen.playersc.TracksP.childCount);
    }

    [Fact]
    public void Exit_AsksForTheKey_TheKeyOpensIt_AndTheExitEndsTheMazeWithItsTime()
    {
        var gen = PlainWithKey();
        int exit = Find(gen, c => c.Exit), key = Find(gen, c => c.Key);
        WalkTo(gen, exit);
        // Reaching the exit without the key only shows a message, and the game-over menu stays
        // closed.
        Assert.Equal("Find the key to unlock", Message);
        Assert.False(Open("GameOverMenu"));

        WalkTo(gen, key);
        Assert.Equal("Key collected", Message);
        // Collecting the key swaps the exit's shaded sprite for its open one.
        Assert.False(On<SpriteRenderer>("ExitShade").enabled);
        Assert.True(On<SpriteRenderer>("ExitOpen").enabled);
        Assert.Equal("KeyCollected", gen.KeyPref.GetComponent<Animator>().LastPlayed);

        WalkTo(gen, exit);
        // lvl_1 goes from 0 to 1 as soon as the exit is reached, before the menu opens 0.4 s
        // later.
        Assert.Equal(1, PlayerPrefs.GetInt("lvl_1"));
        Host.Run(0.4f);
        Assert.True(Open("GameOverMenu"));
        string time = On<Text>("TimrTxt").text;
        // Under a minute the time reads like "0m : 37s", and the menu repeats the same text.
        Assert.Matches(@"^0m : \d+s$", time);
        Assert.Equal(time, On<Text>("GoverTimerTxt").text);
        Host.Run(2);
        // Two more seconds leave the timer text unchanged, so the timer stopped at the exit.
        Assert.Equal(time, On<Text>("TimrTxt").text);
        var at = PlayerAt(gen);
        // A drag after the end moves nothing.
        Game.Drag("SwipeArea", 500, 500, 500, 400);
        Host.Run(1);
        Assert.True(at == PlayerAt(gen));
    }

    [Fact]
    public void Hint_WaitsItsTime_ShowsTheKeyPathByHalves_ThenTheSolution_ThenRunsOut()
    {
        var gen = PlainWithKey();
        var cells = Cells(gen);
        bool Green(int i) => cells[i].CenterSP.enabled && cells[i].CenterSP.color == Color.green;
        var keyPath = gen.AllPaths[gen.KeypathIdx];
        // half is the integer half, so a path of 9 cells lights its first 5 cells while the key
        // cell at its end stays dark.
        int half = keyPath.Count / 2;
        int ads = RewardedAd.ShownCount;

        Game.Tap("HintBtn");
        // Before 60 s, the first tap only reports the remaining wait.
        Assert.Equal("Hint will be available in 0m : 59s", Message);
        Host.Run(60);
        Game.Tap("HintBtn");
        // The wait allows 0.03 s per path cell plus 0.1 s, enough for the cells to light one after
        // another.
        Host.Run(0.03f * keyPath.Count + 0.1f);
        Assert.All(keyPath.Take(half + 1), i => Assert.True(Green(i)));
        Assert.False(Green(keyPath.Last()));
        // Hints counts each hint granted.
        Assert.Equal(1, PlayerPrefs.GetInt("Hints"));

        // Later hints cost a rewarded ad.
        Game.Tap("HintBtn");
        // From the second hint on, a dialog asks for a rewarded ad, and its button shows one.
        Assert.True(Open("HintAdDialog"));
        Game.Tap("WatchAdBtn");
        Assert.False(Open("HintAdDialog"));
        Assert.Equal(ads + 1, RewardedAd.ShownCount);
        Host.Run(0.03f * keyPath.Count + 0.1f);
        Assert.All(keyPath, i => Assert.True(Green(i)));
        Game.Tap("HintBtn");
        Game.Tap("WatchAdBtn");
        // With the whole key path already shown, a further hint only asks for the key, yet Hints
        // still rises to 3.
        Assert.Equal("Collect the key to show next hint", Message);
        Assert.Equal(3, PlayerPrefs.GetInt("Hints"));

        // After the key is collected, hints show the solution path, again first half and then
        // whole.
        WalkTo(gen, gen.KeyCllIndx);
        var solution = gen.SolutionIndx;
        Game.Tap("HintBtn");
        Game.Tap("WatchAdBtn");
        Host.Run(0.03f * solution.Count + 0.1f);
        Assert.All(solution.Take(solution.Count / 2 + 1), i => Assert.True(Green(i)));
        // The key path's end is no longer lit once the solution is shown.
        Assert.False(Green(keyPath.Last()));
        Game.Tap("HintBtn");
        Game.Tap("WatchAdBtn");
        Host.Run(0.03f * solution.Count + 0.1f);
        Assert.All(solution, i => Assert.True(Green(i)));
        Game.Tap("HintBtn");
        // After five hints, the button reports none left and opens no dialog.
        Assert.Equal("Out of hints", Message);
        Assert.False(Open("HintAdDialog"));
        Assert.Equal(5, PlayerPrefs.GetInt("Hints"));
    }

    [Fact]
    public void Thriller_MonstersWalk_FiresFlareFacingAWall_AndTouchingOneSendsThePlayerBack()
    {
        // Without Classic, the maze has monsters and fires.
        var gen = Start2D(3);
        var cells = Cells(gen);
        var hazards = Object.FindObjectOfType<managerSC>().MonsterP.Cast<Transform>().ToList();
        var monsters = hazards.Select(h => h.GetComponent<MonsterSC>()).Where(m => m != null).ToList();
        var fires = hazards.Select(h => h.GetComponent<FireSC>()).Where(f => f != null).ToList();
        // 10 / 2 - 1 = 4, so there are between 2 and 4 monsters for the 10 columns.
        Assert.InRange(monsters.Count, 2, 10 / 2 - 1);
        Assert.InRange(fires.Count(f => f.Bfire), 2, 7);
        Assert.InRange(fires.Count(f => !f.Bfire), 2, 7);
        // For the wall a fire stands against (U, D, L or R), the table gives the z rotation
        // expected for a plain fire and for a blue fire.
        var angles = new Dictionary<string, (float fire, float blue)> { ["U"] = (180, 270), ["D"] = (0, 90), ["L"] = (270, 0), ["R"] = (90, 180) };
        foreach (var f in fires)
        {
            int cell = Maze2DScene.CellAt(cells, f.transform.position);
            // Index 10 and up excludes the first row, so no fire stands on it.
            Assert.True(cell >= 10);
            // The wall is the cell's first active child other than Cntr.
            string wall = cells[cell].transform.Cast<Transform>().First(t => t.name != "Cntr" && t.gameObject.activeSelf).name;
            Assert.Equal(f.Bfire ? angles[wall].blue : angles[wall].fire, f.transform.localEulerAngles.z, 3);
        }

        var placed = monsters.Select(m => m.transform.position).ToList();
        // The scene started two frames before this: a flare comes 2.1 to 2.7 s after it, and its clip's end puts the fire out.
        Host.Run(2);
        // At 2 s, no fire has played a clip and every collider is off. At 2.76 s, every fire has
        // flared with its collider on. One second later, the colliders are off again.
        Assert.All(fires, f => Assert.Null(f.GetComponent<Animator>().LastPlayed));
        Assert.All(fires, f => Assert.False(f.GetComponent<BoxCollider2D>().enabled));
        Host.Run(0.76f);
        Assert.All(fires, f => Assert.Equal(f.Bfire ? "BlFire" : "Fire", f.GetComponent<Animator>().LastPlayed));
        Assert.All(fires, f => Assert.True(f.GetComponent<BoxCollider2D>().enabled));
        Host.Run(1);
        Assert.All(fires, f => Assert.False(f.GetComponent<BoxCollider2D>().enabled));
        // By then every monster has left the position it was placed at.
        Assert.All(monsters, m => Assert.True(m.transform.position != placed[monsters.IndexOf(m)]));

        // From cell to cell a monster turns back only at a dead end, also after choosing at a fork.
        var trails = monsters.Select(_ => new List<int>()).ToList();
        // Over 1500 frames, a monster's cell is recorded when the monster is within 0.01 of that
        // cell's centre and the cell differs from its last record.
        for (int f = 0; f < 1500; f++)
        {
            Host.Frame();
            for (int m = 0; m < monsters.Count; m++)
            {
                var p = monsters[m].transform.position;
                int c = Maze2DScene.CellAt(cells, p);
                if (Vector3.Distance(cells[c].CenterSP.transform.position, p) < 0.01f && (trails[m].Count == 0 || trails[m].Last() != c)) trails[m].Add(c);
            }
        }
        // A pattern A, B, A means the monster turned back at B, which must then have a single open
        // side.
        foreach (var t in trails)
            for (int i = 2; i < t.Count; i++)
                if (t[i] == t[i - 2]) Assert.Single(Ways(gen, t[i - 1]));

        var entrance = PlayerAt(gen);
        Move(gen, Ways(gen, 5).Keys.First());
        Assert.True(entrance != PlayerAt(gen));
        // Audio is unpaused so the obstacle sound can play, and the assert confirms the sound
        // starts silent.
        AudioListener.pause = false;
        Assert.False(gen.playersc.ObstSFX.isPlaying);
        // Putting a monster on the player for one frame sends the player back to the entrance and
        // plays that sound.
        monsters[0].transform.position = PlayerAt(gen);
        Host.Frame();
        Assert.True(entrance == PlayerAt(gen));
        Assert.True(gen.playersc.ObstSFX.isPlaying);
    }

    [Fact]
    public void Reminder_OpensAfterFourMinutes_OnlyOnTheFirstThreeTimes()
    {
        // This run uses Classic, Diffc 0, and a maze of 13 rows of 8.
        Start2D(1, ("Classic", 1), ("Diffc", 0), ("Rw", 13), ("Cl", 8));
        // At 239 s there is no reminder. By 240.1 s it opens and HntMssg counts 1.
        Host.Run(239);
        Assert.False(Open("HintReminderMssg"));
        Host.Run(1.1f);
        Assert.True(Open("HintReminderMssg"));
        Assert.Equal(1, PlayerPrefs.GetInt("HntMssg"));

        // With HntMssg already at 3, neither the reminder nor its message appears.
        Start2D(1, ("Classic", 1), ("HntMssg", 3));
        Assert.False(Open("HintReminder"));
        Assert.False(Open("HintReminderMssg"));
    }

    [Fact]
    public void NextMaze_LoadsANewMazeOneLevelUp_AndEscapeGoesBackToTheMenu()
    {
        var gen = PlainWithKey();
        WalkTo(gen, gen.KeyCllIndx);
        WalkTo(gen, Find(gen, c => c.Exit));
        Host.Run(0.4f);
        // The old maze's first cell is kept to check that it is destroyed, since Unity's ==
        // reports a destroyed object equal to null.
        var firstCell = gen.AllCellsLi[0];
        var music = GameObject.FindWithTag("MusicManager");
        var ads = GameObject.Find("AdmobSc");
        Game.Tap("NextMazeBtn");
        Assert.Equal("Maze2D", Host.LastLoadAsked);
        Assert.True(firstCell == null);
        Assert.Equal(160, Object.FindObjectOfType<MazeGen>().AllCellsLi.Count);
        // The win raised lvl_1 to 1, so the new maze shows Lvl 2.
        Assert.Equal("Lvl 2", On<Text>("lvlTxt").text);
        Assert.False(Open("GameOverMenu"));

        Game.Key("Escape");
        Assert.Equal("Intro", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The music and ad objects are the same instances after the return to Intro, so they
        // outlive the scene loads.
        Assert.True(music == GameObject.FindWithTag("MusicManager"));
        Assert.True(ads == GameObject.Find("AdmobSc"));
    }

    [Fact]
    public void InternetCheck_OfflinePausesTheSound_AndTheWebAnsweringResumesIt()
    {
        // LocalWeb points HTTP_PROXY at a port where nothing listens, and the using restores the
        // old value when the test ends.
        using var web = new LocalWeb();
        Start2D(1, ("Classic", 1));
        Host.Run(0.5f);
        var manager = Object.FindObjectOfType<managerSC>();
        // Within 0.5 s the failed check shows NoInternet, sets the flag and pauses audio.
        Assert.True(Open("NoInternet"));
        Assert.True(manager.NoInternet);
        Assert.True(AudioListener.pause);
        web.Answer();
        // After Answer, 3.5 s is enough for a later check to succeed and undo all three.
        Host.Run(3.5f);
        Assert.False(Open("NoInternet"));
        Assert.False(manager.NoInternet);
        Assert.False(AudioListener.pause);
    }
}

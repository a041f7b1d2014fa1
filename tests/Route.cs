// Shared by the maze tests: the ways out of a cell and the one route through a generated maze (2D or
// 3D alike), and the 3D controls as a player uses them (the walk button held, one turn).
using System.Collections.Generic;
using UnityEngine;

static class Route
{
    /// <summary>The cells a cell opens on, by direction (0 up or +z, 1 down or -z, 2 right, 3 left): its wall there was taken away.</summary>
    public static Dictionary<int, int> Ways(List<CellSC> cells, int columns, int i)
    {
        var c = cells[i];
        var ways = new Dictionary<int, int>();
        if (!c.Up.activeSelf && i + columns < cells.Count) ways[0] = i + columns;
        if (!c.Dn.activeSelf && i >= columns) ways[1] = i - columns;
        if (!c.Ri.activeSelf) ways[2] = i + 1;
        if (!c.Le.activeSelf) ways[3] = i - 1;
        return ways;
    }

    /// <summary>The first step (the next cell and its direction) along the maze's one route from a cell to another.</summary>
    public static (int cell, int dir) FirstStep(List<CellSC> cells, int columns, int from, int to)
    {
        var back = new Dictionary<int, (int cell, int dir)>();
        var queue = new Queue<int>(new[] { from });
        while (queue.Count > 0 && !back.ContainsKey(to))
        {
            int c = queue.Dequeue();
            foreach (var (dir, next) in Ways(cells, columns, c))
                if (next != from && !back.ContainsKey(next)) { back[next] = (c, dir); queue.Enqueue(next); }
        }
        int step = to;
        while (back[step].cell != from) step = back[step].cell;
        return (step, back[step].dir);
    }

    /// <summary>Holds the walk button until the condition holds, the button is gone, or some seconds have passed.</summary>
    public static void Walk(System.Func<bool> until, float most = 15)
    {
        Game.Run("down WalkBtn");
        for (float t = 0; t < most && !until() && GameObject.Find("WalkBtn") != null; t += Time.deltaTime) Host.Frame();
        Game.Run("up WalkBtn");
    }

    /// <summary>One turn to the right (or left): the level's button, or a swipe on the swipe area.</summary>
    public static void Turn(bool right = true)
    {
        if (GameObject.Find("RightBtn") != null) Game.Tap(right ? "RightBtn" : "LeftBtn");
        else Game.Swipe("SwipeArea", 900, right ? 1100 : 700);
        Host.Run(0.4f);
    }
}

// The start: loads a scene (default Intro) and runs typed commands, one per line, until the input
// ends, the game quits, or a scene that this example does not build yet is asked for.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "Intro";
        // The phone keeps its prefs between runs; so does this file in the working folder.
        PlayerPrefs.UseFile("maze.prefs");
        Game.Start(scene);
        Console.WriteLine("scene " + scene + " loaded; commands: tap, down, up, drag, swipe, key, type, wait, set, prefs, show, other");
        string line;
        while (!Host.Stopped && (line = Console.ReadLine()) != null)
        {
            string said = Game.Run(line);
            if (said.Length > 0) Console.WriteLine(said);
        }
        if (Host.Unbuilt != null) Console.WriteLine("loading scene " + Host.Unbuilt + ": this example does not build that scene yet; stopping");
        if (Application.QuitAsked) Console.WriteLine("the game asked to quit");
        return 0;
    }
}

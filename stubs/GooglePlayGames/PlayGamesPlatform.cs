// Stand-in for the Google Play Games plugin (a sign-in and leaderboard service, not rebuilt):
// Activate makes it Social.Active; Authenticate signs in a local player; ReportScore keeps the best
// score per board; ShowLeaderboardUI logs that board's scores.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; private set; }
        readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public static PlayGamesPlatform Activate()
        {
            Instance ??= new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public bool authenticated { get; private set; }
        public ILocalUser localUser => this;
        /// <summary>How many times a sign-in was asked for.</summary>
        public int SignIns { get; private set; }
        /// <summary>The board last shown, as the player would see it.</summary>
        public string Shown { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            SignIns++;
            authenticated = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!authenticated) { callback(false); return; }
            if (!best.TryGetValue(board, out var b) || score > b) best[board] = score;
            callback(true);
        }

        public long? Best(string board) => best.TryGetValue(board, out var b) ? b : null;

        public void ShowLeaderboardUI(string board)
        {
            Shown = "Leaderboard " + board + ": " + (best.TryGetValue(board, out var b) ? "local player " + b : "no scores yet");
            Debug.Log(Shown);
        }

        /// <summary>Host: a fresh start (signed out, no scores).</summary>
        public static void Reset() { Instance = null; Social.Active = null; }
    }
}

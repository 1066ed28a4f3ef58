// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): a plain sign-in
// service that always signs in, keeps the best score of each leaderboard and prints a board.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();

        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        private readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public ILocalUser localUser { get { return user; } }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>
        /// Keeps the best score in memory and always reports success, unlike Play Games, which
        /// submits it to the server.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long old;
            if (!best.TryGetValue(board, out old) || old < score) best[board] = score;
            callback(true);
        }

        public void ShowLeaderboardUI(string board)
        {
            long score;
            Console.WriteLine("Leaderboard " + board + ": " + (best.TryGetValue(board, out score) ? user.userName + " " + score : "no scores"));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public string userName = "Player";
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            // Always signs in at once, with no prompt and no failure.
            authenticated = true;
            callback(true);
        }
    }
}

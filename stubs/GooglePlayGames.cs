// Stand-in for Google Play Games sign-in (GooglePlayGames, GooglePlayGames.BasicApi): no service is
// reached. Sign-in succeeds for a stand-in player; unlocked achievements and the best score of each
// board are kept for the session, and the UI calls print them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public HashSet<string> achievements = new HashSet<string>();
        public Dictionary<string, long> scores = new Dictionary<string, long>();

        public static PlayGamesPlatform Activate()
        {
            var platform = new PlayGamesPlatform();
            Social.Active = platform;
            return platform;
        }

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100)
                achievements.Add(achievementID);
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.TryGetValue(board, out long best) || score > best)
                scores[board] = score;
            callback(true);
        }

        public void ShowAchievementsUI() => Console.WriteLine("Achievements: " + string.Join(", ", achievements.OrderBy(a => a)));

        public void ShowLeaderboardUI(string board) => Console.WriteLine("Leaderboard " + board + ": " + scores[board]);
    }
}

namespace GooglePlayGames.BasicApi { }

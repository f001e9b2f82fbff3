// Stand-in for the Google Play Games service: it signs the user in and keeps scores and
// achievements in memory, where the tests and the start read them. It has no screens: the
// leaderboard and achievements UIs print what it keeps.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi {
    public class PlayGamesClientConfiguration {
        public class Builder {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames {
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
        public static PlayGamesPlatform Instance;
        public bool authenticated;
        // The best score per leaderboard id, and the progress or steps per achievement id.
        public Dictionary<string, long> scores = new Dictionary<string, long>();
        public Dictionary<string, double> achievements = new Dictionary<string, double>();

        // Later calls keep the instance that the first one made.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (Instance == null)
            {
                Instance = new PlayGamesPlatform();
            }
        }

        public static void Activate() { Social.Active = Instance; }

        public ILocalUser localUser { get { return this; } }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = Math.Max(score, scores.TryGetValue(board, out var best) ? best : 0);
            callback(true);
        }

        public void ReportProgress(string id, double progress, Action<bool> callback)
        {
            achievements[id] = progress;
            callback(true);
        }

        public void IncrementAchievement(string id, int steps, Action<bool> callback)
        {
            achievements[id] = steps + (achievements.TryGetValue(id, out var done) ? done : 0);
            callback(true);
        }

        public void ShowLeaderboardUI() { Console.WriteLine("leaderboards: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value))); }
        public void ShowAchievementsUI() { Console.WriteLine("achievements: " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value))); }
    }
}

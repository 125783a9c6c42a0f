// Stands in for GooglePlayGames, the Google Play Games sign-in, achievements and leaderboard service.
// A local player is signed in at once. The achievements are the ids listed in achievements.txt beside
// this file (embedded in the assembly); reported progress and scores are kept in memory and logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();

        private readonly string[] achievementIds = ReadAchievementIds();
        private readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        private readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

        public ILocalUser localUser { get; } = new LocalPlayer();

        public static void Activate()
        {
            Social.Active = Instance;
        }

        private static string[] ReadAchievementIds()
        {
            using (Stream stream = typeof(PlayGamesPlatform).Assembly.GetManifestResourceStream("GooglePlayGames.achievements.txt"))
            using (StreamReader reader = new StreamReader(stream))
                return reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        }

        // Only listed achievements can be reported; progress never goes down.
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool known = achievementIds.Contains(achievementID);
            if (known)
            {
                this.progress.TryGetValue(achievementID, out double old);
                this.progress[achievementID] = Math.Max(old, progress);
            }
            Debug.Log("Achievement " + achievementID + " progress " + progress + (known ? "" : ": unknown id"));
            if (callback != null)
                callback(known);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.ContainsKey(board))
                scores[board] = new List<long>();
            scores[board].Add(score);
            Debug.Log("Score " + score + " reported to " + board);
            // The callback always gets true here, whereas the Google Play Games service can report
            // a failed submission.
            if (callback != null)
                callback(true);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            // Returns only the achievements reported so far, built from memory rather than loaded
            // from the service.
            callback(progress.Select(p => (IAchievement)new Achievement { id = p.Key, percentCompleted = p.Value }).ToArray());
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            callback(achievementIds.Select(id => (IAchievementDescription)new AchievementDescription(id)).ToArray());
        }

        public void ShowAchievementsUI()
        {
            foreach (string id in achievementIds)
            {
                progress.TryGetValue(id, out double percent);
                Debug.Log("Achievement " + id + ": " + percent + "%");
            }
        }

        public void ShowLeaderboardUI(string id)
        {
            scores.TryGetValue(id, out List<long> list);
            Debug.Log("Leaderboard " + id + ": " + (list == null ? "no scores" : string.Join(", ", list)));
        }

        public void ShowLeaderboardUI()
        {
            foreach (string board in scores.Keys)
                ShowLeaderboardUI(board);
        }

        private class LocalPlayer : ILocalUser
        {
            /// <summary>
            /// Always true here, even before Authenticate runs. In Google Play Games it stays false
            /// until a sign-in succeeds.
            /// </summary>
            public bool authenticated { get { return true; } }
            public string userName { get { return "Local Player"; } }

            public void Authenticate(Action<bool> callback)
            {
                // Succeeds at once with no sign-in step, which in Google Play Games can fail.
                callback(true);
            }
        }

        private class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100; } }
        }

        private class AchievementDescription : IAchievementDescription
        {
            public AchievementDescription(string id)
            {
                this.id = id;
            }

            public string id { get; }

            // The data file lists ids only, so the id is the title.
            public string title { get { return id; } }
        }
    }
}

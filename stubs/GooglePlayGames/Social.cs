// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms), no service: a local user and local boards.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Has only these four members; Unity's ILocalUser also has friends, underage, LoadFriends and
    /// an Authenticate overload whose callback also receives an error string.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }

    /// <summary>
    /// Declares only score and progress reporting and the two UI calls; Unity's ISocialPlatform
    /// also declares loading users, scores and achievements and creating leaderboard and
    /// achievement objects.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public class LocalUser : ILocalUser
    {
        public string userName { get; } = "Player";
        public string id { get; } = "local-player";
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(authenticated);
        }
    }

    public class Local : ISocialPlatform
    {
        private readonly LocalUser user = new LocalUser();

        public ILocalUser localUser => user;
        public readonly Dictionary<string, long> BestScores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
        public int AchievementsUIShown { get; private set; }
        public int LeaderboardUIShown { get; private set; }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated || string.IsNullOrEmpty(board))
            {
                callback?.Invoke(false);
                return;
            }
            if (!BestScores.TryGetValue(board, out long best) || score > best)
            {
                BestScores[board] = score;
            }
            callback?.Invoke(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!user.authenticated || string.IsNullOrEmpty(achievementID))
            {
                callback?.Invoke(false);
                return;
            }
            Progress.TryGetValue(achievementID, out double best);
            Progress[achievementID] = Math.Max(best, progress);
            callback?.Invoke(true);
        }

        public void ShowAchievementsUI()
        {
            if (user.authenticated)
            {
                AchievementsUIShown++;
            }
        }

        public void ShowLeaderboardUI()
        {
            if (user.authenticated)
            {
                LeaderboardUIShown++;
            }
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();

        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

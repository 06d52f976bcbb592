/*
 * Stand-in for Unity's Social API (a sign-in service, not rebuilt): it signs the local user in and
 * prints what it shows or receives; each report succeeds once the user is signed in.
 */
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("[Social] local user signed in");
                callback?.Invoke(true);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ShowLeaderboardUI() => Debug.Log("[Social] ShowLeaderboardUI");

        public static void ShowAchievementsUI() => Debug.Log("[Social] ShowAchievementsUI");

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log($"[Social] ReportScore {board} {score}");
            callback?.Invoke(localUser.authenticated);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log($"[Social] ReportProgress {achievementID} {progress}");
            callback?.Invoke(localUser.authenticated);
        }
    }
}

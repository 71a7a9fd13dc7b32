// Stand-in for the VoxelBusters native plugins: the rate-my-app request (printed), game services as
// a sign-in stand-in (a local player signs in; reported scores and achievement progress are kept in
// memory and printed when their UI is asked for), and the types the demo shells in src use.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class NPBinding
{
    public static VoxelBusters.NativePlugins.Utility Utility { get; } = new VoxelBusters.NativePlugins.Utility();
    public static VoxelBusters.NativePlugins.GameServices GameServices { get; } = new VoxelBusters.NativePlugins.GameServices();
}

namespace VoxelBusters.NativePlugins
{
    public class Utility
    {
        public RateMyApp RateMyApp { get; } = new RateMyApp();
    }

    public class RateMyApp
    {
        public void AskForReview() => Debug.Log("Review: would you rate this game?");
    }

    public class LocalUser
    {
        public bool IsAuthenticated { get; internal set; }
        public string Name => "Local Player";
        /// <summary>
        /// Signs in at once and always succeeds, calling back before it returns; the VoxelBusters
        /// plugin signs in through the platform's game service and answers later.
        /// </summary>
        public void Authenticate(Action<bool, string> onCompletion)
        {
            IsAuthenticated = true;
            Debug.Log("Game services: signed in as " + Name);
            onCompletion?.Invoke(true, null);
        }
    }

    public class GameServices
    {
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        static readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        static LocalUser user = new LocalUser();

        public LocalUser LocalUser => user;

        public void ReportScoreWithGlobalID(string leaderboardID, long score, Action<bool, string> onCompletion)
        {
            bool ok = user.IsAuthenticated;
            if (ok) scores[leaderboardID] = Math.Max(score, scores.TryGetValue(leaderboardID, out long s) ? s : 0);
            onCompletion?.Invoke(ok, ok ? null : "not signed in");
        }

        public void ReportProgressWithGlobalID(string achievementID, double percent, Action<bool, string> onCompletion)
        {
            bool ok = user.IsAuthenticated;
            if (ok) progress[achievementID] = Math.Min(100, Math.Max(percent, progress.TryGetValue(achievementID, out double p) ? p : 0));
            onCompletion?.Invoke(ok, ok ? null : "not signed in");
        }

        public long GetReportedScore(string leaderboardID) => scores.TryGetValue(leaderboardID, out long s) ? s : 0;
        public double GetReportedProgress(string achievementID) => progress.TryGetValue(achievementID, out double p) ? p : 0;

        public void ShowLeaderboardUIWithGlobalID(string leaderboardID, Action<string> onCompletion)
        {
            Debug.Log("Leaderboard " + leaderboardID + ": " + user.Name + " " + GetReportedScore(leaderboardID));
            onCompletion?.Invoke(null);
        }

        public void ShowAchievementsUI(Action<string> onCompletion)
        {
            Debug.Log("Achievements: " + string.Join(", ", progress.Select(kv => kv.Key + " " + Math.Floor(kv.Value) + "%")));
            onCompletion?.Invoke(null);
        }

        internal static void Reset()
        {
            scores.Clear();
            progress.Clear();
            user = new LocalUser();
        }
    }

    public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    public class AddressBookContact { }
}

namespace VoxelBusters.NativePlugins.Demo
{
    public class NPDisabledFeatureDemo : MonoBehaviour { }
}

namespace VoxelBusters.Utility
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumMaskFieldAttribute : Attribute
    {
        public EnumMaskFieldAttribute(Type enumType) { }
    }

    public class GUIScrollView { }
}

namespace VoxelBusters.AssetStoreProductUtility.Demo
{
    public static class DemoNamespace { }
}

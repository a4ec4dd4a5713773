// Stand-in for the GameAnalytics SDK: each call prints a line instead of sending an event.
using System;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }

    public static class GameAnalytics
    {
        public static void Initialize() => Console.WriteLine("GameAnalytics: initialized");

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
            => Console.WriteLine($"GameAnalytics: {progressionStatus} {progression01}");
    }
}

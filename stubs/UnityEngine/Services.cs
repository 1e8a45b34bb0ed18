// Stand-ins for the Unity engine's analytics and ads services: each prints what it was asked.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName) => Print(customEventName, string.Empty);

        public static AnalyticsResult CustomEvent(string customEventName, Vector3 position) => Print(customEventName, " at " + position);

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            return Print(customEventName, " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }

        private static AnalyticsResult Print(string customEventName, string data)
        {
            Console.WriteLine("[Analytics] " + customEventName + data);

            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed, Skipped, Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>What every ad answers; only a test sets another.</summary>
        public static ShowResult result = ShowResult.Finished;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine($"[Ads] Show {placementId}: {result}");
            // Calls back at once, inside Show, with the set result; Unity Ads calls back only
            // after the ad has closed.
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}

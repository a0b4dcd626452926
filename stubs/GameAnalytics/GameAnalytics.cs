// Stand-in for the GameAnalytics SDK's GameAnalyticsSDK.GameAnalytics (no GameAnalytics here):
// an error event is logged (Debug.Log) instead of being sent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewErrorEvent(GAErrorSeverity severity, string message)
        {
            Debug.Log("[GameAnalytics] error event " + severity + ": " + message);
        }
    }
}

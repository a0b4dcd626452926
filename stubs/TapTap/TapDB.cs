// Stand-in for the TapTap SDK's TapTap.TapDB analytics (no TapTap here): calls are printed.
using System;
using UnityEngine;

namespace TapTap.TapDB
{
    public static class TapDB
    {
        public static void SetUser(string userId)
        {
            Debug.Log("[TapDB] user " + userId);
        }

        public static void TrackEvent(string eventName, string properties)
        {
            Debug.Log("[TapDB] event " + eventName + " " + properties);
        }
    }
}

// Stand-in for the TapTap SDK's TapTap.Moment community page (no TapTap here): Open is printed and calls back
// 30000 (page appeared) at once and 30100 (page closed) on the next frame; FetchNotification calls back 20000
// with the unread count, the setting TAPTAP_MOMENT_UNREAD (default 0).
using System;
using System.Collections.Generic;
using TapTap.Common;
using UnityEngine;

namespace TapTap.Moment
{
    public enum Orientation
    {
        PORTRAIT
    }

    public static class TapMoment
    {
        static Action<int, string> callback;
        static bool closePending;

        static TapMoment()
        {
            Engine.OnReset += () =>
            {
                callback = null;
                closePending = false;
            };
            Engine.OnFrame += () =>
            {
                if (!closePending) return;
                closePending = false;
                Debug.Log("[TapTap] Moment page closed");
                Call(30100, "");
            };
        }

        static void Call(int code, string message)
        {
            if (callback != null) Engine.RunCallback(() => callback(code, message));
        }

        public static void SetCallback(Action<int, string> callback)
        {
            TapMoment.callback = callback;
        }

        public static void Open(Orientation orientation)
        {
            Debug.Log("[TapTap] Moment page opened");
            Call(30000, "");
            closePending = true;
        }

        public static void FetchNotification()
        {
            Call(20000, Environment.GetEnvironmentVariable("TAPTAP_MOMENT_UNREAD") ?? "0");
        }
    }
}

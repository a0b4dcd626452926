// Stand-in for the TapTap anti-addiction SDK, AntiAddiction.OpenSource (no SDK here): login lets an adult
// (user type 4) in with result 500; every other user type is refused with 1030, so a minor never plays.
using System;
using UnityEngine;

namespace AntiAddiction.OpenSource
{
    public class AntiAddictionConfig
    {
        public bool useSdkOnlineTimeLimit;

        public class Builder
        {
            readonly AntiAddictionConfig config = new AntiAddictionConfig();

            public Builder UseSdkRealName(bool v) { return this; }

            public Builder UseSdkPaymentLimit(bool v) { return this; }

            public Builder UseSdkOnlineTimeLimit(bool v)
            {
                config.useSdkOnlineTimeLimit = v;
                return this;
            }

            public Builder ShowSwitchAccountButton(bool v) { return this; }

            public AntiAddictionConfig Build()
            {
                return config;
            }
        }
    }

    public static class AntiAddiction
    {
        const int LoginSuccess = 500;
        const int TimeLimited = 1030;

        static Action<int, string> callback;

        static AntiAddiction()
        {
            Engine.OnReset += () => callback = null;
        }

        public static void fuctionConfig(AntiAddictionConfig config)
        {
            Debug.Log("[AntiAddiction] configured: online time limit " + config.useSdkOnlineTimeLimit);
        }

        public static void init(Action<int, string> callback)
        {
            AntiAddiction.callback = callback;
        }

        public static void login(string userId, int userType)
        {
            if (userType == (int)AntiAddictionUserType.USER_TYPE_ADULT)
            {
                Debug.Log("[AntiAddiction] " + userId + " logged in (adult)");
                Call(LoginSuccess, "");
            }
            else
            {
                Debug.Log("[AntiAddiction] " + userId + " refused (user type " + userType + ")");
                Call(TimeLimited, "未成年人当前不可进入游戏");
            }
        }

        public static void logout()
        {
            Debug.Log("[AntiAddiction] logged out");
        }

        public static void onStop()
        {
            Debug.Log("[AntiAddiction] play time paused");
        }

        public static void onResume()
        {
            Debug.Log("[AntiAddiction] play time resumed");
        }

        static void Call(int code, string message)
        {
            if (callback != null) Engine.RunCallback(() => callback(code, message));
        }
    }
}

// Stand-in for the TapTap SDK's TapTap.Common (no TapTap here): the SDK configuration builder, the error and
// exception types, and the callback runner the other TapTap stand-ins share.
using System;
using UnityEngine;

namespace TapTap.Common
{
    public enum RegionType
    {
        CN
    }

    public class TapConfig
    {
        public string clientID;

        public class Builder
        {
            readonly TapConfig config = new TapConfig();

            public Builder ClientID(string clientID)
            {
                config.clientID = clientID;
                return this;
            }

            public Builder ClientToken(string clientToken) { return this; }

            public Builder ServerURL(string serverURL) { return this; }

            public Builder RegionType(RegionType regionType) { return this; }

            public Builder TapDBConfig(bool enable, string channel, string gameVersion, bool showToastAfterSend) { return this; }

            public TapConfig ConfigBuilder()
            {
                return config;
            }
        }
    }

    // Passed to failure callbacks; the stand-in's calls do not fail, so it passes null.
    public class TapError
    {
    }

    public class TapException : Exception
    {
        public int code;
        public string message;
    }

    internal static class TapCallback
    {
        // Runs game code called back by the SDK; an exception is logged and the SDK goes on.
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
        }
    }
}

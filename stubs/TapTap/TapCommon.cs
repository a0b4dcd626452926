// Stand-in for the TapTap SDK's TapTap.Common (no TapTap here): the SDK configuration builder and the error
// and exception types.
using System;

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
}

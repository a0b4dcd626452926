// Stand-in for the TapTap SDK's TapTap.Login (no TapTap here): the profile of this machine's TapTap account,
// whose openid is the setting TAPTAP_OPENID (default "local-player").
using System;
using System.Threading.Tasks;

namespace TapTap.Login
{
    public static class TapLogin
    {
        internal static string OpenId
        {
            get { return Environment.GetEnvironmentVariable("TAPTAP_OPENID") ?? "local-player"; }
        }

        public static Task<Profile> FetchProfile()
        {
            return Task.FromResult(new Profile { openid = OpenId });
        }
    }

    public class Profile
    {
        public string openid;
    }
}

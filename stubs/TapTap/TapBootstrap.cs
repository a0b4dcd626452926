// Stand-in for the TapTap SDK's TapTap.Bootstrap (no TapTap here): Init only logs; a login makes a local user
// (a LeanCloud object with objectId and shortId) remembered in <persistentDataPath>/TapTapUser.json until
// Logout. Tasks are returned completed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using LeanCloud.Storage;
using Newtonsoft.Json;
using TapTap.Common;
using UnityEngine;

namespace TapTap.Bootstrap
{
    public static class TapBootstrap
    {
        public static void Init(TapConfig config)
        {
            Debug.Log("[TapTap] SDK initialised, client " + config.clientID);
        }
    }

    public class TDSUser : LCObject
    {
        TDSUser(Dictionary<string, object> data)
        {
            foreach (KeyValuePair<string, object> pair in data) this[pair.Key] = pair.Value;
        }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "TapTapUser.json"); } }

        public static Task<TDSUser> LoginWithTapTap()
        {
            Debug.Log("[TapTap] logged in with TapTap account " + TapTap.Login.TapLogin.OpenId);
            return Task.FromResult(Login());
        }

        public static Task<TDSUser> LoginAnonymously()
        {
            Debug.Log("[TapTap] logged in anonymously");
            return Task.FromResult(Login());
        }

        static TDSUser Login()
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { "objectId", Guid.NewGuid().ToString("N") },
                { "shortId", Guid.NewGuid().ToString("N").Substring(0, 8) }
            };
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(data));
            return new TDSUser(data);
        }

        public static Task<TDSUser> GetCurrent()
        {
            string path = FilePath;
            if (!File.Exists(path)) return Task.FromResult<TDSUser>(null);
            return Task.FromResult(new TDSUser(JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path))));
        }

        public static Task Logout()
        {
            File.Delete(FilePath);
            Debug.Log("[TapTap] logged out");
            return Task.CompletedTask;
        }

        public override string ToString()
        {
            return "TDSUser " + this["objectId"] + " (shortId " + this["shortId"] + ")";
        }
    }
}

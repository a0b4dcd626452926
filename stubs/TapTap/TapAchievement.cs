// Stand-in for the TapTap SDK's TapTap.Achievement (no TapTap here): InitData reports success at once;
// reached achievements are remembered in <persistentDataPath>/TapTapAchievements.json and returned by
// the list calls; the achievement page is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using TapTap.Common;
using UnityEngine;

namespace TapTap.Achievement
{
    public interface IAchievementCallback
    {
        void OnAchievementSDKInitSuccess();
        void OnAchievementSDKInitFail(TapError errorCode);
        void OnAchievementStatusUpdate(TapAchievementBean bean, TapError errorCode);
    }

    public class TapAchievementBean
    {
        public string displayId;
    }

    public static class TapAchievement
    {
        static IAchievementCallback callback;

        static TapAchievement()
        {
            Engine.OnReset += () => callback = null;
        }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "TapTapAchievements.json"); } }

        static List<string> Reached()
        {
            string path = FilePath;
            return File.Exists(path) ? JsonConvert.DeserializeObject<List<string>>(File.ReadAllText(path)) : new List<string>();
        }

        static List<TapAchievementBean> Beans()
        {
            return Reached().Select(id => new TapAchievementBean { displayId = id }).ToList();
        }

        public static void RegisterCallback(IAchievementCallback callback)
        {
            TapAchievement.callback = callback;
        }

        public static void InitData()
        {
            if (callback != null) Engine.RunCallback(callback.OnAchievementSDKInitSuccess);
        }

        public static void Reach(string displayId)
        {
            List<string> reached = Reached();
            if (reached.Contains(displayId)) return;
            reached.Add(displayId);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(reached));
            Debug.Log("[TapTap] achievement reached: " + displayId);
            if (callback != null) Engine.RunCallback(() => callback.OnAchievementStatusUpdate(new TapAchievementBean { displayId = displayId }, null));
        }

        public static void GetLocalUserAchievementList(Action<List<TapAchievementBean>, TapError> callback)
        {
            List<TapAchievementBean> list = Beans();
            Engine.RunCallback(() => callback(list, null));
        }

        public static void FetchUserAchievementList(Action<List<TapAchievementBean>, TapError> callback)
        {
            List<TapAchievementBean> list = Beans();
            Engine.RunCallback(() => callback(list, null));
        }

        public static void ShowAchievementPage()
        {
            List<string> reached = Reached();
            Debug.Log("[TapTap] achievement page: " + reached.Count + " reached" + (reached.Count > 0 ? ": " + string.Join(", ", reached) : ""));
        }
    }
}

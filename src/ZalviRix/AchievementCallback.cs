/*
 * Reacts to the achievement SDK's callbacks. When initialization succeeds, it fetches the current
 * user's achievements from the server, posts ACTIVE_ACHIEVEMENT for each one and then posts
 * LOGIN_SUCCESS. When initialization fails, it posts SHOW_LOGIN_BTN, and status updates are only
 * logged. LOGIN_SUCCESS is posted whether the server fetch succeeds or fails, so the login flow
 * goes on either way.
 */
using TapTap.Achievement;
using TapTap.Common;
using UnityEngine;

namespace ZalviRix
{
    public class AchievementCallback : IAchievementCallback
    {
        /// <summary>
        /// 成就 SDK 初始化成功
        /// </summary>
        public void OnAchievementSDKInitSuccess()
        {
            Debug.Log("成就SDK 初始化成功");
            // The local list request passes an empty handler, so its result is discarded.
            TapAchievement.GetLocalUserAchievementList((list, code) =>
            {
            });
            TapAchievement.FetchUserAchievementList((list, code) =>
            {
                // A non-null error code means the fetch failed, and the list is not read in this
                // branch.
                if (code != null)
                {
                    Debug.Log("获取当前用户服务器成就数据失败");

                    EventManager.Instance.PostNotification(EVENT_TYPE.LOGIN_SUCCESS);
                }
                else
                {
                    Debug.Log("获取当前用户服务器成就数据成功");
                    Debug.Log(list.Count);
                    foreach (var item in list)
                    {
                        Debug.Log(item.displayId);
                        // Each achievement's displayId is wrapped in a PassString as the event
                        // parameter, in the order the server list returns them.
                        EventManager.Instance.PostNotification(EVENT_TYPE.ACTIVE_ACHIEVEMENT, null, new PassString(item.displayId));
                    }

                    EventManager.Instance.PostNotification(EVENT_TYPE.LOGIN_SUCCESS);
                }
            });
        }

        /// <summary>
        /// 成就 SDK 初始化回调
        /// </summary>
        public void OnAchievementSDKInitFail(TapError errorCode)
        {
            if (errorCode != null)
            {
                Debug.Log("成就SDK 初始化失败");
                EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_LOGIN_BTN);
            }
        }

        /// <summary>
        /// 成就解锁状态变更回调，只能获得解锁的成就
        /// </summary>
        /// <param name="bean">成就信息</param>
        /// <param name="errorCode">失败回调</param>
        public void OnAchievementStatusUpdate(TapAchievementBean bean, TapError errorCode)
        {
            if (errorCode != null)
            {
                Debug.Log("成就状态更新失败");
                Debug.Log(errorCode);
            }
            else
            {
                if (bean != null)
                {
                    Debug.Log("成就状态更新成功");
                }
            }
        }
    }
}

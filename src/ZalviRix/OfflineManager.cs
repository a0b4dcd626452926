/*
 * Computes and grants offline coin income. When the app returns to the foreground, the last saved
 * time is read from PlayerPrefs and compared with the current time. If isRunning is set, the coins
 * earned per second are multiplied by the offline seconds, capped by the configured limit, and
 * added to the balance. Long absences also store the amount and post a popup event.
 */
using System;
using UnityEngine;

namespace ZalviRix
{
    public class OfflineManager : MonoBehaviour
    {
        private static OfflineManager instance;      //单例

        /// <summary>
        /// 是否运行离线永久特性
        /// </summary>
        [HideInInspector]
        public bool isRunning;

        /// <summary>
        /// These are set only in OnApplicationPause on resume. Until then both hold the default
        /// DateTime, so GetOfflineTime returns 0 and DealOfflineGain grants nothing.
        /// </summary>
        private DateTime last;
        private DateTime now;
        /// <summary>
        /// 当前获取离线收益
        /// </summary>
        public double currentOfflineGain;

        public static OfflineManager Instance
        {
            get { return instance; }
            set { }
        }

        //初始化
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                Debug.Log("开始场景游戏后台！！！！！！！！！！！！！！！！！！！！");
                return;
            }
            Debug.Log("开始场景游戏前台！！！！！！！！！！！！！！！！！！！！");

            //获取上次更新时间
            var lastTime = PlayerPrefs.GetString("lastOffline", DateTime.Now.ToBinary().ToString());
            // When "lastOffline" is not stored, the default is the current moment, so the offline
            // time measured against now comes out close to zero.
            last = DateTime.FromBinary(long.Parse(lastTime));

            //获取此刻时间
            now = DateTime.Now;

            if (isRunning)
            {
                DealOfflineGain();
            }

        }

        /// <summary>
        /// 处理离线模块
        /// </summary>
        public void DealOfflineGain()
        {
            double offlineTime = GetOfflineTime();
            
            double offlineGain = GetOfflineGain();
            if (offlineGain > 0)
            {
                Debug.Log("离线时间：" + GetOfflineTime().ToString());
                Debug.Log("当前每秒收益：" + GameManager.Instance.CoinsPerSecond.ToString());
                Debug.Log("获取离线收益：" + GetOfflineGain().ToString());
                // Absences longer than adsValidTime also record the gain in currentOfflineGain and
                // post the offline popup with this manager as sender. Shorter positive absences
                // are credited without a popup.
                if (offlineTime > DataManager.Instance.basicConfigure.adsValidTime)
                {
                    GameManager.Instance.Coins += offlineGain;
                    currentOfflineGain = offlineGain;
                    EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_OFFLINE_GAIN_POPUP, this);
                }
                else
                {
                    if (offlineTime > 0)
                    {
                        GameManager.Instance.Coins += offlineGain;
                    }
                }
            }
        }

        /// <summary>
        /// 获取当前离线收益
        /// </summary>
        /// <returns></returns>
        public double GetOfflineGain()
        {
            var offlineTime = GetOfflineTime();
            if (offlineTime > 0)
            {
                // Example: at 10 coins per second, 500 seconds away and a limit of 300 give 10 ×
                // 300 = 3000. Zero or negative offline time gives 0.
                return GameManager.Instance.CoinsPerSecond * Math.Min(offlineTime, DataManager.Instance.basicConfigure.OfflineGainTimeLimit);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取当前离线秒数
        /// </summary>
        /// <returns></returns>
        public double GetOfflineTime()
        {
            return (now - last).TotalSeconds;
        }

        [HideInInspector]
        public bool isFirst = true;
    }
}

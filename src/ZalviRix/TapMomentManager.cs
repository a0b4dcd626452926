/*
 * Registers a callback for the TapTap Moment SDK and polls for notifications about once a minute.
 * The callback posts SHOW_RED_POINT when code 20000 arrives with a message that parses to a
 * positive integer. Codes 30000 and 30100 switch the music state and force portrait orientation.
 */
using System;
using TapTap.Moment;
using UnityEngine;

namespace ZalviRix
{
    public class TapMomentManager : MonoBehaviour
    {
        private float counter = 0;
        // Start is called before the first frame update
        void Start()
        {
            TapMoment.SetCallback(new Action<int, string>((code, msg) =>
            {
                Debug.Log(code + "---" + msg);
                switch (code)
                {
                    case 20000:
                        if (int.Parse(msg) > 0)
                        {
                            EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_RED_POINT, this);
                        }
                        break;
                    case 30000: // 社区界面返回
                        AudioManager.Instance.UpdateMusicState(true);
                        Screen.orientation = ScreenOrientation.Portrait;
                        break;
                    case 30100: // 打开界面，暂停背景音乐
                        AudioManager.Instance.UpdateMusicState(false);
                        Screen.orientation = ScreenOrientation.Portrait;
                        break;
                    default:
                        break;
                }
            }));
        }

        // Update is called once per frame
        void Update()
        {
            counter += Time.deltaTime;
            // The counter resets to 0 instead of subtracting 60, so any time past 60 seconds in
            // the triggering frame is dropped. The first fetch happens about a minute after start,
            // not at start.
            if (counter > 60)
            {
                TapMoment.FetchNotification();
                counter = 0;
            }
        }

    }
}

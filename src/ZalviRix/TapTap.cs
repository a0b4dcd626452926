/*
 * Wraps the TapTap SDK. InitSDK configures it, and the login methods sign the player in
 * anonymously or with a TapTap account, or restore a saved session. After a TapTap login, the
 * profile openid goes to TapDB, is stored without slashes under the UserId PlayerPrefs key, and is
 * used for the real-name check. Success and failure are reported only by posting HIDE_LOGIN_BTN or
 * SHOW_LOGIN_BTN through EventManager.
 */
using UnityEngine;
using TapTap.Achievement;
using TapTap.Bootstrap;
using TapTap.Common;
using TapTap.Login;
using TapTap.Moment;
using TapTap.TapDB;
using UnityEngine.UI;
using System.Threading.Tasks;
using LeanCloud.Storage;

namespace ZalviRix
{
    public class TapTap : MonoBehaviour
    {
        private static TapTap instance;

        /// <summary>
        /// The first instance to run Awake becomes the singleton; later instances leave it
        /// unchanged, and the setter ignores any assignment.
        /// </summary>
        public static TapTap Instance
        {
            get => instance;
            set { }
        }
        private string clientID = "YOUR_CLIENT_ID"; // your client id
        private string clientToken = "YOUR_CLIENT_TOKEN"; //your  client  token
        private string url = "https://your-server.example"; // your server url in TapTap Developer Center => TapSDK =>service

        private bool isFirst = true;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        public void InitSDK()
        {
            // Targets the CN region and turns on TapDB with channel "fire", the app's version
            // string, and a toast after each send.
            TapBootstrap.Init(new TapConfig.Builder()
                .ClientID(clientID)
                .ClientToken(clientToken)
                .ServerURL(url)
                .RegionType(RegionType.CN)
                .TapDBConfig(true, channel: "fire", gameVersion: Application.version, showToastAfterSend: true)
                        .ConfigBuilder());
        }
        /// <summary>
        /// <para>Login anonymously</para>
        /// </summary>
        public async void LoginWithTourist()
        {
            // Because the method is async void, it returns to the caller at the first await; any
            // exception is caught here, logged, and turned into SHOW_LOGIN_BTN.
            try
            {
                TDSUser user = await TDSUser.LoginAnonymously();

                Debug.Log(string.Format("游客登录成功:{0}", user));

                OnLoginSuccess();
            }
            catch (System.Exception e)
            {
                Debug.Log("登录失败 error：" + e.Message);

                OnLoginFailure();
            }
        }
        public async void LoginWithTapTap()
        {
            try
            {
                TDSUser user = await TDSUser.LoginWithTapTap();

                Debug.Log(string.Format("TapTap登录成功:{0}", user));
                Debug.Log("shortId：" + user["shortId"]);
                Profile profile = await TapLogin.FetchProfile();
                //在每次用户登录时设置 User Id 为用户的唯一标识。User Id 不能为空字符串、null、undefined、纯空格、emoji 表情。
                TapDB.SetUser(profile.openid);
                // TapDB gets the raw openid, while the stored id and the real-name check get it
                // with every slash removed.
                string openId = profile.openid.Replace("/", "");
                PlayerPrefs.SetString("UserId", openId);
                AntiAddictionManager.Instance.CheckRealName(openId);

                OnLoginSuccess();
            }
            catch (System.Exception e)
            {
                // A TapException is logged with its code and message, and any other exception with
                // its message only; both cases show the login button.
                if (e is TapException exception)
                {
                    Debug.Log(string.Format("encounter exception:{0} message:{1}", exception.code, exception.message));
                }
                else
                {
                    Debug.Log("登录失败 error：" + e.Message);
                }
                OnLoginFailure();

            }
        }

        /// <summary>
        /// Returns false and shows the login button when no user is stored. Otherwise the button is
        /// hidden before the profile is fetched. An exception from FetchProfile is not caught here,
        /// so it faults the returned task after the button is already hidden.
        /// </summary>
        public async Task<bool> CheckLogin()
        {
            var user = await TDSUser.GetCurrent();
            if (user == null)
            {
                Debug.Log("当前未登录");
                EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_LOGIN_BTN, this);
                return false;
            }

            Debug.Log("已登录");
            OnLoginSuccess();
            Debug.Log(string.Format("TapTap登录成功:{0}", user));
            //在每次用户登录时设置 User Id 为用户的唯一标识。User Id 不能为空字符串、null、undefined、纯空格、emoji 表情。
            Profile profile = await TapLogin.FetchProfile();
            TapDB.SetUser(profile.openid);
            string openId = profile.openid.Replace("/", "");
            PlayerPrefs.SetString("UserId", openId);
            AntiAddictionManager.Instance.CheckRealName(openId);

            return true;
        }

        private void OnLoginSuccess()
        {
            EventManager.Instance.PostNotification(EVENT_TYPE.HIDE_LOGIN_BTN, this);
        }
        private void OnLoginFailure()
        {
            EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_LOGIN_BTN, this);
        }

    }
}

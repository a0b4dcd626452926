/*
 * Configures and starts the TapTap anti-addiction SDK, then logs players in with a stored user
 * type. InitSDK must run before CheckRealName, because the result handler it registers starts
 * loading TapTap achievement data once a successful login result arrives. A player with no stored
 * type is sent to the real-name popup instead of being logged in.
 */
using UnityEngine;
using TapTap.Achievement;
using AntiAddiction;
using AntiAddiction.OpenSource;
namespace ZalviRix
{
    public class AntiAddictionManager : MonoBehaviour
    {
        private static AntiAddictionManager instance;
        public static AntiAddictionManager Instance
        { 
            get => instance;
            set
            {
                
            }
        }
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }
        /// <summary>
        /// 初始化防沉迷sdk
        /// </summary>
        public void InitSDK()
        {
            //防沉迷配置
            AntiAddiction.OpenSource.AntiAddiction.fuctionConfig(new AntiAddictionConfig.Builder()
            .UseSdkRealName(false)//是否要使用sdk提供的实名认证（false表示调用云API，true调用sdk弹出框）
            .UseSdkPaymentLimit(false)//是否使用sdk进行付费限制（false使用云API，true使用sdk进行付费限制）
            .UseSdkOnlineTimeLimit(true)//是否使用sdk进行游戏时长限制（false使用云API，true使用sdk进行游戏时长限制）
            .ShowSwitchAccountButton(false)//是否显示切换账号按钮（因为sdk内居家面板是全屏显示自带有竖屏，若游戏是横屏则不显示此选项）
            .Build());
            // The handler is added with +=, so calling InitSDK twice makes it run twice for each
            // result.
            onAntiAddictionResult += onAntiAddictionHandler;
            //初始化防沉迷sdk
            AntiAddiction.OpenSource.AntiAddiction.init(onAntiAddictionResult);
        }
        //设置回调接口
        public System.Action<int,string> onAntiAddictionResult;
        public void onAntiAddictionHandler(int resultCode, string msg)
        {
            // Only result code 500 starts achievement loading; every other code is only logged.
            Debug.Log("onAntiAddictionHandler"+resultCode);
            //登录成功
            if (resultCode == 500)
            {
                Debug.Log("防沉迷登录成功");
                Debug.Log("开始初始化Tap成就数据");
                TapAchievement.InitData();
            }
        }
        public void CheckRealName(string userId)
        {
            Debug.Log("检测是否实名认证："+userId);
            // The user type is stored in PlayerPrefs under the user id itself. When nothing is
            // stored, GetInt returns -1, which shows the real-name popup without calling login.
            int userType = PlayerPrefs.GetInt(userId, -1);
            Debug.Log("用户类型："+userType);
            if (userType == -1)
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_RN_AUTH_POPUP,this,null);
                return;
            }
            AntiAddiction.OpenSource.AntiAddiction.login(userId, userType);
        }
    }
}

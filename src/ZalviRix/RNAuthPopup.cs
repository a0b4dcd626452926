/*
 * Runs a real-name verification popup. The player types a name and an ID card number; these are
 * checked locally with regular expressions and then posted as a form to an identity-check web
 * service. The click handler sends the request synchronously and parses the JSON reply with
 * LitJson. On a match it derives an age band from the returned birthday, stores it in PlayerPrefs
 * under the current user id, closes the popup and logs the user into the anti-addiction module.
 * LogError and the isRight flag together control retries: after any error, further clicks are
 * ignored until a field is edited.
 */
using elmeria;
using LitJson;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class RNAuthPopup : PopupBase
    {
        public Image bg;
        public Image realNameBg;
        public InputField realName;
        public Image cardNoBg;
        public InputField cardNo;
        public Button authBtn;
        public Text tips;

        /// <summary>
        /// The IDCHECK_HOST environment variable overrides the service base address. The url field
        /// below reads it once, when the instance's field initialisers run.
        /// </summary>
        private static string host { get { return System.Environment.GetEnvironmentVariable("IDCHECK_HOST") ?? "https://zidv2.market.alicloudapi.com"; } }
        private const string path = "/idcheck/Post";
        private const string method = "POST";
        private const string appcode = "YOUR_APPCODE";
        private string querys = "";
        private string bodys = "";
        private string url = host + path;
        private HttpWebRequest httpRequest = null;
        private HttpWebResponse httpResponse = null;

        /// <summary>
        /// Accepts only characters in the basic CJK range. The {0,} quantifier also matches an
        /// empty string, which is why OnAuthBtnClick tests for "" separately.
        /// </summary>
        private Regex nameReg = new Regex(@"^[\u4e00-\u9fa5]{0,}$");
        /// <summary>
        /// Matches either 17 digits followed by a digit or an uppercase X (18 characters), or
        /// exactly 15 digits. A lowercase x fails.
        /// </summary>
        private Regex cardReg = new Regex(@"^([0-9]{17}([0-9]|X)|[0-9]{15})$");

        /// <summary>
        /// Counts service replies saying the name and number don't match. Nothing in this class
        /// resets it.
        /// </summary>
        private int matchCount = 0;
        /// <summary>
        /// Set false by LogError and back to true by ToNormal. While it is false, OnAuthBtnClick
        /// returns at once.
        /// </summary>
        private bool isRight = true;

        public override void Start()
        {
            base.Start();
            authBtn.interactable = true;
            authBtn.onClick.AddListener(OnAuthBtnClick);

            // Editing either field clears the error state, so the next click is processed again.
            realName.onValueChanged.AddListener((string str) =>
            {
                ToNormal();
            });
            cardNo.onValueChanged.AddListener((string str) =>
            {
                ToNormal();
            });
        }

        private void ToNormal()
        {
            isRight = true;
            tips.text = "";
            // Index 0 of rnAuthSprites is the normal background and index 1 the error background
            // used by LogError.
            bg.sprite = DataManager.Instance.basicConfigure.rnAuthSprites[0];
        }

        private void LogError(string info)
        {
            isRight = false;
            tips.text = info;
            bg.sprite = DataManager.Instance.basicConfigure.rnAuthSprites[1];
        }

        private void OnAuthBtnClick()
        {
            if (!isClickValid || !isRight)
            {
                return;
            }

            int errorCount = 0;
            // Both fields are checked so errorCount counts each bad field, but any non-zero count
            // shows the same message.
            if (realName.text == "" || !nameReg.IsMatch(realName.text))
            {
                errorCount++;
            }
            if (!cardReg.IsMatch(cardNo.text))
            {
                errorCount++;
            }
            if (errorCount > 0)
            {
                LogError("你输入的信息格式有误，请检查后重新输入");
                return;
            }

            // The button stays disabled until a failure path re-enables it. On success the popup
            // closes instead, and after too many mismatches it stays disabled.
            authBtn.interactable = false;
            bodys = string.Format("cardNo={0}&realName={1}", cardNo.text, realName.text);
            if (0 < this.querys.Length)
            {
                this.url = url + "?" + this.querys;
            }
            // For https hosts the certificate callback is installed process-wide on
            // ServicePointManager. It accepts a certificate only when there are no policy errors.
            if (host.Contains("https://"))
            {
                ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
                httpRequest = WebRequest.CreateDefault(new System.Uri(url)) as HttpWebRequest;
            }
            else
            {
                this.httpRequest = (HttpWebRequest)WebRequest.Create(url);
            }
            httpRequest.Method = method;
            httpRequest.Headers.Add("Authorization", "APPCODE YOUR_APPCODE");
            httpRequest.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
            try
            {
                if (0 < this.bodys.Length)
                {
                    byte[] data = Encoding.UTF8.GetBytes(bodys);
                    using (Stream stream = httpRequest.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }
                }
                // GetResponse blocks the calling thread until the service answers or fails.
                httpResponse = (HttpWebResponse)httpRequest.GetResponse();
            }
            catch (WebException ex)
            {
                // A non-success HTTP status raises WebException but still carries the response, so
                // its body is parsed below. A connection failure leaves Response null.
                httpResponse = (HttpWebResponse)ex.Response;
            }

            if (httpResponse == null)
            {
                LogError("获取认证信息失败，请检查网络后重试");
                authBtn.interactable = true;
                return;
            }

            Debug.Log(httpResponse.StatusCode);
            Debug.Log(httpResponse.Method);
            Debug.Log(httpResponse.Headers);

            //JSON字符串转换成JSON对象
            JsonData jsonObj;
            using (httpResponse)
            using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream(), Encoding.GetEncoding("utf-8")))
            {
                jsonObj = JsonMapper.ToObject(reader.ReadToEnd());
            }
            Debug.Log(jsonObj["error_code"]);

            // An error_code of "0" means the service processed the request. result.isok then says
            // whether the name and number match.
            if (jsonObj["error_code"].ToString() == "0")
            {
                Debug.Log(jsonObj["result"]["isok"]);
                if ((bool)jsonObj["result"]["isok"])
                {
                    string birthday = jsonObj["result"]["IdCardInfor"]["birthday"].ToString();
                    Debug.Log(birthday);
                    int userType = GetUserTypeByBirth(birthday);
                    string userId = PlayerPrefs.GetString("UserId", "User001");
                    // The age band is stored with the user id itself as the PlayerPrefs key.
                    // "User001" is used when no UserId has been saved.
                    PlayerPrefs.SetInt(userId, userType);
                    Debug.Log("实名认证用户：" + userId);
                    Close();
                    Tools.MakeToast("实名认证成功");
                    AntiAddiction.OpenSource.AntiAddiction.login(userId, userType);
                }
                else
                {
                    matchCount++;
                    // Mismatches one to three allow another try. On the fourth, matchCount becomes
                    // 4, and the button is left disabled with the blocking message.
                    if (matchCount > 3)
                    {
                        LogError("输入信息不匹配次数过多，暂时禁止认证");
                        return;
                    }

                    LogError("你输入的信息不匹配，请检查后重新输入");
                    authBtn.interactable = true;
                }
            }
            else
            {
                LogError("获取认证信息失败，请检查网络后重试");
                authBtn.interactable = true;
            }
        }

        public static bool CheckValidationResult(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            return errors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Turns a yyyy-MM-dd birthday into an age band: under 8 gives 1, 8–15 gives 2, 16–17 gives
        /// 3, and 18 or older gives 4. The age is the difference in years, minus one if this year's
        /// birthday hasn't come yet. For example, born in June and checked in March fourteen years
        /// later gives 13, which is band 2. A birthday that fails to parse leaves age at 0 and
        /// yields band 1.
        /// </summary>
        private int GetUserTypeByBirth(string birthday)
        {
            int age = 0;
            try
            {
                System.Globalization.DateTimeFormatInfo dtFormat = new System.Globalization.DateTimeFormatInfo();
                dtFormat.ShortDatePattern = "yyyy-MM-dd";
                System.DateTime birth = System.Convert.ToDateTime(birthday, dtFormat);
                age = System.DateTime.Now.Year - birth.Year;
                if (System.DateTime.Now.Month < birth.Month || (System.DateTime.Now.Month == birth.Month && System.DateTime.Now.Day < birth.Day))
                {
                    age--;
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex.Message);
            }

            if (age < 8)
                return 1;
            if (age < 16)
                return 2;
            if (age < 18)
                return 3;
            return 4;                
        }
    }
}

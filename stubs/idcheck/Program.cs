// Stand-in for the ID-check web service that RNAuthPopup posts to (no real service here):
// POST /idcheck/Post with the form fields cardNo and realName; isok from the number alone
// (18 digits: ISO 7064 MOD 11-2 check digit and a valid date; 15 digits: a valid 19YYMMDD date).
// Listens on 127.0.0.1, port from IDCHECK_PORT or the first argument (default 5088).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace IdCheck
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string port = Environment.GetEnvironmentVariable("IDCHECK_PORT") ?? (args.Length > 0 ? args[0] : "5088");
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("idcheck listening on http://127.0.0.1:" + port);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string answer;
                if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != "/idcheck/Post")
                {
                    context.Response.StatusCode = 404;
                    answer = "{\"error_code\":404,\"reason\":\"not found\"}";
                }
                else
                {
                    answer = Check(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd());
                }
                Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " -> " + answer);
                byte[] data = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json; charset=UTF-8";
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
        }

        // body as RNAuthPopup sends it: "cardNo=...&realName=..." (UTF-8, form-urlencoded)
        private static string Check(string body)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    form[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
                }
            }
            string cardNo, realName;
            if (!form.TryGetValue("cardNo", out cardNo) || !form.TryGetValue("realName", out realName) || realName == "")
            {
                return "{\"error_code\":1,\"reason\":\"cardNo and realName are required\"}";
            }
            if (!Regex.IsMatch(cardNo, @"^([0-9]{17}[0-9X]|[0-9]{15})$"))
            {
                return "{\"error_code\":2,\"reason\":\"cardNo must be 18 digits (last may be X) or 15 digits\"}";
            }

            string date = cardNo.Length == 18 ? cardNo.Substring(6, 8) : "19" + cardNo.Substring(6, 6);
            DateTime birth;
            bool isok = DateTime.TryParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out birth);
            if (cardNo.Length == 18)
            {
                int[] weights = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
                int sum = 0;
                for (int i = 0; i < 17; i++)
                {
                    sum += (cardNo[i] - '0') * weights[i];
                }
                isok = isok && "10X98765432"[sum % 11] == cardNo[17];
            }
            string birthday = date.Substring(0, 4) + "-" + date.Substring(4, 2) + "-" + date.Substring(6, 2);
            return "{\"error_code\":0,\"result\":{\"isok\":" + (isok ? "true" : "false") + ",\"IdCardInfor\":{\"birthday\":\"" + birthday + "\"}}}";
        }
    }
}

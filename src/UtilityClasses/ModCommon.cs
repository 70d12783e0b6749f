using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    // The app-wide values and helpers the screens share.
    public static class ModCommon
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public static bool IsPlayMoneyUser = false;
        public static string NoResponseFromServer = "No response from server. Please try again.";
        public static string ServerError = "Server error. Please try again.";

        // The server's address is one setting: ZENRAVEL_SERVER as host or host:port (default 127.0.0.1, web port 7080).
        public static string BaseURL
        {
            get
            {
                string server = Environment.GetEnvironmentVariable("ZENRAVEL_SERVER");
                if (string.IsNullOrWhiteSpace(server))
                    server = "127.0.0.1";
                return "http://" + (server.Contains(":") ? server : server + ":7080");
            }
        }

        // The app's log (the device's logcat): standard error.
        public static void TraceLog(string message)
        {
            Console.Error.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + message);
        }

        public static async Task<string> PostWithJson(string url, object json)
        {
            string body = json as string ?? JsonConvert.SerializeObject(json);
            var response = await client.PostAsync(url, new StringContent(body, Encoding.UTF8, "application/json"));
            return await response.Content.ReadAsStringAsync();
        }

        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        // Drops the app-wide subscriptions of the signed-in session (logout, language change).
        public static void UnsubscribeMessage()
        {
            foreach (string message in new[] { "LoadValuesAfterLogin", "SetMenuOptionTabActive" })
                MessagingCenter.Unsubscribe<App>(Application.Current, message);
        }

        public static string ToKMB(double num)
        {
            if (num >= 1000000000)
                return (num / 1000000000D).ToString("0.##") + "B";
            if (num >= 1000000)
                return (num / 1000000D).ToString("0.##") + "M";
            if (num >= 1000)
                return (num / 1000D).ToString("0.##") + "K";
            return num.ToString("0.##");
        }
    }
}

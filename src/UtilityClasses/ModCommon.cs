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

        // The open game tables by table id, the host that shows them, and whether a table is on the screen.
        public static System.Collections.Generic.Dictionary<string, Views.GameTables.GameTable> ActiveGameList = new System.Collections.Generic.Dictionary<string, Views.GameTables.GameTable>();
        public static Views.GameTables.MultiGameTableControl ImplemultiTable = new Views.GameTables.MultiGameTableControl();
        public static bool IsGameTableOpen;
        public static string allowBelowMinRealodCredit = "N";
        public static string CurrentDevice => Device.RuntimePlatform;
        public static System.Collections.ObjectModel.ObservableCollection<Models.RunningTourneyData> RunningTourneyList = new System.Collections.ObjectModel.ObservableCollection<Models.RunningTourneyData>();

        // The table server's address: the server's answer at sign-in (one server for every game type here).
        public static string[] GetServerIPPort(GameType ObjGameType)
        {
            return App.objMainUserViewModel.LobbyServer.Split(':');
        }

        // This device's address on its connection to the server (JOINTBL sends it).
        public static string MyIPAddress => ((System.Net.IPEndPoint)App.objMainUserViewModel.objAsyncSocketClient.ObjSocket.LocalEndPoint).Address.ToString();

        // A card from the server is 0-51: rank (2..A) = card % 13, suit (c, d, h, s) = card / 13; its code names its image.
        public static string GetDeckCard(int Card)
        {
            return "23456789TJQKA"[Card % 13].ToString() + "cdhs"[Card / 13];
        }

        public static string GetMultiTabCard(int Card)
        {
            return "MultiTab_" + GetDeckCard(Card);
        }
        public static string NoResponseFromServer = "No response from server. Please try again.";
        public static string ServerError = "Server error. Please try again.";
        public static string CurrentVersion => Xamarin.Essentials.AppInfo.VersionString;
        public static string UpdateURL = "";
        public static string IOSDownloadLink = "";
        // The face-card deck chosen in the theme settings: a card's image is PlayerCardDeck + card + ".png".
        public static string PlayerCardDeck => Theme.MainPage.scanbot.GetFacecardImageKey(SettingsImplementationChanges.FacecardIndex);
        public static bool IsIOSApproved = false;

        // The device's time zone: the server's times are UTC.
        public static double TotalOffsetMinutes => TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes;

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

        // The app's log (the device's logcat): standard error, while there is one (a socket thread may log as the app ends).
        public static void TraceLog(string message)
        {
            try
            {
                Console.Error.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + message);
            }
            catch (Exception) { }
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

        public static string GetRandomString()
        {
            return System.IO.Path.GetRandomFileName().Replace(".", "");
        }

        // The cash lobby's join (NewGameLobby): the player's location, the open-table limit and the join's state.
        public static string NoResponseText = "No response from server. Please try again.";
        public static string MYLATITUDE = "0.0", MYLONGITUDE = "0.0";
        public static int MaxTableOpenCount = 4;
        public static bool IsActiveTableCall, IsNewTable, IsFIDOComplete;
        public static double POBox;
        public static long TableTimeDiffer;
        public static string TableLimitURL => BaseURL + "/api/TableLimit";

        // The spinner over the screen while a game table opens (ClosePopupPage takes it away).
        public static Task ShowGamePageLoading()
        {
            return Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Rg.Plugins.Popup.Pages.PopupPage { Content = new Views.CommanPages.LoadingPage() });
        }

        public static async Task ClosePopupPage()
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
        }

        // The phone is online when the server's web port answers.
        public static async Task<bool> IsInternetConnected()
        {
            try
            {
                var server = new Uri(BaseURL);
                using (var tcp = new System.Net.Sockets.TcpClient())
                    await tcp.ConnectAsync(server.Host, server.Port);
                return true;
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon IsInternetConnected " + ex.Message);
                return false;
            }
        }

        // A lobby socket that the server has dropped is closed on this side too.
        public static Task WebSocketCloseSocketFromClient()
        {
            var client = App.objMainUserViewModel.objAsyncSocketClient;
            if (client != null && !client.Connected)
                client.Disconnect();
            return Task.CompletedTask;
        }

        // A join needs the live connection to the lobby server.
        public static bool ConnectWithReconnectSignalR()
        {
            return App.objMainUserViewModel.objAsyncSocketClient != null && App.objMainUserViewModel.objAsyncSocketClient.Connected;
        }

        // The lobby's table as the game table takes it.
        public static Models.GameTableData SetTableGameValues(Models.Table ObjTable)
        {
            return new Models.GameTableData { GameBasic = ObjTable };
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

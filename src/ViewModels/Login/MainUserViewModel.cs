/*
 * Keeps the signed-in player's details and the lobby socket that carries the server's updates
 * about them. SetLoginData copies the login answer into the bindable properties and then opens the
 * socket, sending LOGIN once it is connected. Each received line is split on tabs and handled on
 * the main thread: CREDITINFO updates the balances, TOURNEYSTART queues a running tournament and
 * MESSAGE raises DisplayAdminMessages. A dropped socket starts a loop that redials LobbyServer
 * until it connects, this instance stops being App.objMainUserViewModel, or CloseSocketConnection
 * sets the socket to null.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.CommanPages;
using ZenraVel.Views.GlobalTournaments;

namespace ZenraVel.ViewModels.Login
{
    // The signed-in player and the lobby socket: what the server says about the player shows through here.
    public class MainUserViewModel : BaseViewModel
    {
        /// <summary>
        /// Replaced by a new client on every ConnectLobby call; a null value is what ends the
        /// reconnect loop in LobbyDisconnected.
        /// </summary>
        public AsyncSocketClient objAsyncSocketClient;
        public event Action<string> DisplayAdminMessages;

        public int UserId { get; set; }
        string userName;
        public string UserName { get { return userName; } set { SetProperty(ref userName, value); } }
        public int SkinID { get; set; }
        public string Password { get; set; }
        public bool IsPlayMoneyUser { get; set; }
        public string VIPTitle { get; set; }
        public bool isBackBtnVisible { get; set; }
        public double PlayerTourneyChips { get; set; }
        public double VIPChips { get; set; }
        public string UserWalletID { get; set; }
        public bool IsEmailVerified { get; set; }

        string userEmail;
        public string UserEmail { get { return userEmail; } set { SetProperty(ref userEmail, value); } }

        string profileImageSource;
        public string ProfileImageSource { get { return profileImageSource; } set { SetProperty(ref profileImageSource, value); } }

        double playerChip;
        public double PlayerChip
        {
            get { return playerChip; }
            set
            {
                SetProperty(ref playerChip, value);
                // PlayerChipDisplay has no backing field, so bindings to it refresh only through
                // this notification.
                OnPropertyChanged(nameof(PlayerChipDisplay));
            }
        }

        /// <summary>
        /// Two decimals with invariant separators, e.g. 1234.5 shows as 1,234.50.
        /// </summary>
        public string PlayerChipDisplay => PlayerChip.ToString("N2", CultureInfo.InvariantCulture);

        public void SetLoginData(LoginData login, string password)
        {
            UserId = login.UserId;
            UserEmail = login.UserEmail;
            UserName = login.UserName;
            SkinID = login.SkinID;
            Password = password;
            IsPlayMoneyUser = login.IsPlayMoneyUser;
            ModCommon.IsPlayMoneyUser = login.IsPlayMoneyUser;
            VIPTitle = login.VIPTitle;
            UserWalletID = login.UserWalletID;
            IsEmailVerified = login.IsEmailVerified;
            ProfileImageSource = login.ProfileImage;
            // Play-money accounts show the play balance, others the real one; CREDITINFO later
            // picks its column by the same flag.
            PlayerChip = login.IsPlayMoneyUser ? login.PlayBalance : login.RealBalance;
            // Comes last because the LOGIN line sent on connect carries UserEmail and UserId,
            // which must already be set.
            ConnectLobby(login.LobbyServer);
        }

        public string LobbyServer;
        NoInternetPopup ObjNoInternetPopup;

        void ConnectLobby(string lobbyServer)
        {
            LobbyServer = lobbyServer;
            // The setting must be host:port with the host as an IP literal, since IPAddress.Parse
            // takes no host name; an address ending in ":9000" gives port 9000.
            string[] IPPort = lobbyServer.Split(':');
            objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(IPPort[0]), Convert.ToInt32(IPPort[1]), true);
            // Handlers go only on a connected client; a failed connect goes straight into the
            // reconnect path, and each retry builds a fresh client.
            if (objAsyncSocketClient.Connected)
            {
                objAsyncSocketClient.OnCommandReceived += CommandReceived;
                objAsyncSocketClient.OnDisconnected += LobbyDisconnected;
                // Lines are tab-separated and newline-terminated, the framing CommandReceived
                // strips and splits.
                objAsyncSocketClient.SendCommand.Execute("LOGIN\t" + UserEmail + "\t" + UserId + "\n");
            }
            else
                LobbyDisconnected(null);
        }

        // The lobby socket dropped: NoInternetPopup shows while the socket reconnects, and closes once the lobby answers again
        // (a view model left from an earlier start of the app stays quiet).
        void LobbyDisconnected(SocketAsyncEventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Returns if a newer view model has taken over, the socket was closed on
                    // purpose, it has already reconnected, or a loop is already running, so
                    // repeated disconnect events start only one loop.
                    if (App.objMainUserViewModel != this || objAsyncSocketClient == null || objAsyncSocketClient.Connected || (ObjNoInternetPopup != null && ObjNoInternetPopup.IsPageOpen))
                        return;
                    ObjNoInternetPopup = new NoInternetPopup { IsPageOpen = true };
                    while (App.objMainUserViewModel == this && objAsyncSocketClient != null && !objAsyncSocketClient.Connected)
                    {
                        // An open game table shows its own connection views: the popup waits until the lobby is in front.
                        if (!ModCommon.IsGameTableOpen && !PopupNavigation.Instance.PopupStack.Contains(ObjNoInternetPopup))
                            await PopupNavigation.Instance.PushAsync(ObjNoInternetPopup);
                        // Retries every two seconds; ConnectLobby runs off the main thread and
                        // swaps in a new client whose Connected state the loop condition then
                        // checks.
                        await Task.Delay(2000);
                        if (objAsyncSocketClient != null)
                            await Task.Run(() => ConnectLobby(LobbyServer));
                    }
                    if (PopupNavigation.Instance.PopupStack.Contains(ObjNoInternetPopup))
                        await PopupNavigation.Instance.RemovePageAsync(ObjNoInternetPopup);
                    // Cleared so a later disconnect can open the popup again.
                    ObjNoInternetPopup.IsPageOpen = false;
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error MainUserViewModel LobbyDisconnected " + ex.Message);
                }
            });
        }

        // The lobby's answers: balances and the server's messages.
        void CommandReceived(string command)
        {
            // The trailing newline is dropped before splitting, so the last field carries no
            // newline.
            string[] values = command.TrimEnd('\n').Split('\t');
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    switch (values[0])
                    {
                        case "CREDITINFO":
                            // CREDITINFO fields are real balance, play balance, then optional
                            // tourney and VIP chips; those two change only when at least five
                            // fields arrive, so a four-field line leaves them as they were.
                            PlayerChip = Convert.ToDouble(IsPlayMoneyUser ? values[2] : values[1], CultureInfo.InvariantCulture);
                            PlayerTourneyChips = values.Length > 4 ? Convert.ToDouble(values[3], CultureInfo.InvariantCulture) : PlayerTourneyChips;
                            VIPChips = values.Length > 4 ? Convert.ToDouble(values[4], CultureInfo.InvariantCulture) : VIPChips;
                            break;
                        case "TOURNEYSTART":
                            ShowRunningTourney(values);
                            break;
                        case "MESSAGE":
                            DisplayAdminMessages?.Invoke(values[1]);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error MainUserViewModel CommandReceived " + ex.Message);
                }
            });
        }

        // TOURNEYSTART\t<TourID>\t<name>\t<game type image>: a tournament of the player's started; AutoPopupTournament offers its table.
        void ShowRunningTourney(string[] values)
        {
            // Entries queue in RunningTourneyList; only one AutoPopupTournament is pushed at a
            // time, so a start arriving while it is open only adds to the list.
            ModCommon.RunningTourneyList.Add(new RunningTourneyData { TournamentId = Convert.ToInt32(values[1]), TournamentName = values[2], TournamentGameType = values[3] });
            if (!PopupNavigation.Instance.PopupStack.OfType<AutoPopupTournament>().Any())
                PopupNavigation.Instance.PushAsync(new AutoPopupTournament { IsPageOpen = true });
        }

        public Task SendLogout()
        {
            // After CloseSocketConnection the client is null and no LOGOUT is sent.
            objAsyncSocketClient?.SendCommand.Execute("LOGOUT\t" + UserEmail + "\n");
            return Task.CompletedTask;
        }

        public void CloseSocketConnection()
        {
            if (objAsyncSocketClient != null)
            {
                // Only the command handler is detached; the field set to null below makes
                // LobbyDisconnected return early and stops a running reconnect loop.
                objAsyncSocketClient.OnCommandReceived -= CommandReceived;
                objAsyncSocketClient.Disconnect();
                objAsyncSocketClient = null;
            }
        }
    }
}

using System;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;

namespace ZenraVel.ViewModels.Login
{
    // The signed-in player and the lobby socket: what the server says about the player shows through here.
    public class MainUserViewModel : BaseViewModel
    {
        public AsyncSocketClient objAsyncSocketClient;
        public event Action<string> DisplayAdminMessages;

        public int UserId { get; set; }
        public string UserName { get; set; }
        public int SkinID { get; set; }
        public string Password { get; set; }
        public bool IsPlayMoneyUser { get; set; }
        public string VIPTitle { get; set; }
        public bool isBackBtnVisible { get; set; }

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
                OnPropertyChanged(nameof(PlayerChipDisplay));
            }
        }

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
            ProfileImageSource = login.ProfileImage;
            PlayerChip = login.IsPlayMoneyUser ? login.PlayBalance : login.RealBalance;
            ConnectLobby(login.LobbyServer);
        }

        void ConnectLobby(string lobbyServer)
        {
            string[] IPPort = lobbyServer.Split(':');
            objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(IPPort[0]), Convert.ToInt32(IPPort[1]), true);
            if (objAsyncSocketClient.Connected)
            {
                objAsyncSocketClient.OnCommandReceived += CommandReceived;
                objAsyncSocketClient.SendCommand.Execute("LOGIN\t" + UserEmail + "\t" + UserId + "\n");
            }
        }

        // The lobby's answers: balances and the server's messages.
        void CommandReceived(string command)
        {
            string[] values = command.TrimEnd('\n').Split('\t');
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    switch (values[0])
                    {
                        case "CREDITINFO":
                            PlayerChip = Convert.ToDouble(IsPlayMoneyUser ? values[2] : values[1], CultureInfo.InvariantCulture);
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

        public Task SendLogout()
        {
            objAsyncSocketClient?.SendCommand.Execute("LOGOUT\t" + UserEmail + "\n");
            return Task.CompletedTask;
        }

        public void CloseSocketConnection()
        {
            if (objAsyncSocketClient != null)
            {
                objAsyncSocketClient.OnCommandReceived -= CommandReceived;
                objAsyncSocketClient.Disconnect();
                objAsyncSocketClient = null;
            }
        }
    }
}

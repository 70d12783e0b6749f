using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.GameTables;

namespace ZenraVel.ViewModels.GameTables
{
    // One table's connection to the table server: the table's values, my seat, and the server's lines turned into commands.
    public partial class GameTablesViewModel : Table
    {
        public AsyncSocketClient objAsyncSocketClient;
        public event UpdatePlayerControlDelegate UpdateGameTableAllCommands;
        public event Action<bool> NoInternetConnection;
        public event Action ServerNotReachable; // the reconnect timer's tries (KeepAliveCounter) ran out
        readonly ConcurrentQueue<string> MessageQueue = new ConcurrentQueue<string>();
        readonly CancellationTokenSource TokenSource = new CancellationTokenSource();
        SharedTimer ReconnectSocketTimer;
        bool isCloseApplication;
        internal bool isStandup; // I pressed Standup: my seat, once freed, rejoins the table as a watcher

        public int MySeatNo { get; set; }
        public int SeatNoForReserve { get; set; } = -1;
        public string LevelTime { get; set; }
        public string SponserLogo { get; set; }

        public GameTablesViewModel(Table ObjTable)
        {
            JsonConvert.PopulateObject(JsonConvert.SerializeObject(ObjTable), this);
        }

        // Connects to the table server and joins the table; when it can't, the reconnect timer keeps trying.
        public void ConnectSocket()
        {
            try
            {
                string[] IPPort = IsTourney ? new string[] { TourneyIP, TourneyPORT } : ModCommon.GetServerIPPort((GameType)Convert.ToInt32(GameID));
                objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(IPPort[0]), Convert.ToInt32(IPPort[1]), true);
                objAsyncSocketClient.OnCommandReceived += async (obj) => await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                objAsyncSocketClient.OnNetworkStateChange += (obj1) => ObjAsyncSocketClient_OnNetworkStateChange(obj1);
                if (objAsyncSocketClient.Connected)
                    AfterReconnect();
                else
                    ReconnectSocket();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTablesViewModel ConnectSocket " + ex.Message);
            }
        }

        // Each queued line (command word, then tab-separated fields, field 0 the seat) goes to the table on the main thread.
        public Task ProcessAllCommands()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                string msg;
                while (MessageQueue.TryDequeue(out msg))
                {
                    try
                    {
                        string[] f = msg.Split('\t');
                        string[] details = f.Skip(1).ToArray();
                        int seat = 0;
                        if (details.Length > 0)
                            int.TryParse(details[0], out seat);
                        if (f[0] == "SETMYASEATNUMBER")
                            MySeatNo = seat;
                        UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(seat, f[0], details));
                        if (f[0] == "EMPTYSEAT" && seat == MySeatNo && isStandup) // my seat was freed (I stood up): I join again, as a watcher
                            SocketReconnectForStandUp();
                        PlayTableSounds(f[0], details);
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error GameTablesViewModel ProcessAllCommands " + msg + " " + ex.Message);
                    }
                }
            });
            return Task.CompletedTask;
        }
    }
}

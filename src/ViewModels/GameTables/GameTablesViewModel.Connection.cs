/*
 * Keeps the table's socket alive: it closes it, reconnects after a drop, rejoins after a stand-up,
 * and turns received text into queued command lines. A drop raises OnDisconnected, which goes to
 * ReconnectSocket. ReconnectSocket clears the pending queue, signals that the connection is down,
 * and starts or restarts the retry timer built by SocketReconnect. Every five seconds that timer
 * builds a fresh AsyncSocketClient. On success the timer is released and AfterReconnect sends
 * JOINTBL again; when the retry budget reaches zero, ServerNotReachable fires. isCloseApplication,
 * set by CloseSocketConnection, turns every later reconnect request into a timer stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.GameTables;
using Xamarin.Forms;

namespace ZenraVel.ViewModels.GameTables
{
    public partial class GameTablesViewModel : Table
    {
        /// <summary>
        /// Passes the network count to the table as a NETWORKCOUNT command with seat 0 and the
        /// count as its only detail, so a count of 3 arrives as details {"3"}.
        /// </summary>
        private Task ObjAsyncSocketClient_OnNetworkStateChange(int NetworkCount)
        {
            try
            {
                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, "NETWORKCOUNT", new string[]{Convert.ToString(NetworkCount) }));
            }
            catch (Exception exx)
            {
                ModCommon.TraceLog("Error GameLobby-ObjAsyncSocketClient_OnNetworkStateChange :" + exx.Message);  
            }
            return Task.CompletedTask;
        }
        public void CloseSocketConnection()
        {
            // This is set before teardown so that a disconnect event raised during it only stops
            // the timer in ReconnectSocket instead of reconnecting.
            isCloseApplication = true;
            try
            {
                // The timer is stopped first so that no pending tick builds a new client while
                // this one is being dropped.
                ReconnectSocketTimer?.Stop();
                if (objAsyncSocketClient != null)
                {
                    // Disconnect(false) marks the socket as not reusable, and Close then releases
                    // it.
                    objAsyncSocketClient.ObjSocket.Disconnect(false);
                    objAsyncSocketClient.ObjSocket.Close();
                    objAsyncSocketClient.ObjSocket = null;
                    objAsyncSocketClient.Connected = false;
                    objAsyncSocketClient.OnCommandReceived -= async (obj) => await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                    objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                    objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
                    objAsyncSocketClient = null;
                }
                TokenSource.Cancel();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Attaches the receive, disconnect and connect handlers to whichever client
        /// objAsyncSocketClient holds when the event fires.
        /// </summary>
        private void ObjAsyncSocketClient_OnConnected(bool obj)
        {
            objAsyncSocketClient.OnCommandReceived += async (obj1) => await ObjAsyncSocketClient_CommandReceivedAsync(obj1);
            objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
            objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;
        }

        /// <summary>
        /// Every dropped connection goes through ReconnectSocket, which decides whether to retry
        /// based on isCloseApplication.
        /// </summary>
        private void ObjAsyncSocketClient_Disconnected(SocketAsyncEventArgs obj)
        {
            ReconnectSocket(); 
        }

        public void ReconnectSocket()
        {
            if (!isCloseApplication)
            {
                try
                {
                    // Resets the retry budget to 5. Each SocketReconnect tick copies the current
                    // client's counter minus one onto the new client, so five failed ticks in a
                    // row use it up.
                    objAsyncSocketClient.KeepAliveCounter = 5;
                    objAsyncSocketClient.OnCommandReceived -= async (obj) => await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                    objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                    objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;                    
                    // Passing true tells listeners the connection is down. False is sent later,
                    // once a retry succeeds or the budget runs out.
                    NoInternetConnection.Invoke(true);
                }
                catch (Exception) { }
                try
                {
                    // Lines received on the dead connection that haven't been processed yet are
                    // discarded.
                    MessageQueue.Clear();
                } catch(Exception) { }
                try
                {
                    // The first drop creates the timer. After a successful reconnect the timer is
                    // nulled, so it is created again next time. After the budget runs out it is
                    // only stopped, so it is restarted here.
                    if (ReconnectSocketTimer == null)
                    {
                        SocketReconnect();
                    }
                    else
                    {
                        ReconnectSocketTimer.Start();
                    }
                }
                catch (Exception) { }
            }
            else
            {
                // While closing, the only thing to do is keep the timer from firing again.
                if (ReconnectSocketTimer != null)
                {
                    ReconnectSocketTimer.Stop();
                }
            }
        }

        void clearTableOnDisconnection()
        {
            try
            {
                // Sends a CLEARTABLE line through the normal receive path. The empty piece after
                // the newline is skipped, so the table gets CLEARTABLE with seat 0 and no details.
                ObjAsyncSocketClient_CommandReceivedAsync("CLEARTABLE\n");
            }
            catch (Exception) { }
        }

        Task SocketReconnectForStandUp()
        {
            try {
                if (objAsyncSocketClient != null)
                {
                    if (objAsyncSocketClient.ObjSocket != null)
                    {
                        objAsyncSocketClient.ObjSocket.Disconnect(false);
                        objAsyncSocketClient.ObjSocket.Close();
                        objAsyncSocketClient.ObjSocket = null;
                    }
                    objAsyncSocketClient.Connected = false;
                    objAsyncSocketClient.OnCommandReceived -= async (Newobj) => await ObjAsyncSocketClient_CommandReceivedAsync(Newobj);
                    objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                    objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
                }

                string[] IPPort;
                // Cash tables look up their server by game type, while tourney tables use the
                // stored tourney IP and port.
                if (!IsTourney)
                {
                    IPPort = ModCommon.GetServerIPPort((GameType)Convert.ToInt32(GameID));
                }
                else
                {
                    IPPort = new string[] { TourneyIP, TourneyPORT};
                }
                // IPPort[0] must be a literal address, because IPAddress.Parse throws
                // FormatException on a host name and control then jumps to the catch below.
                objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(IPPort[0]), Convert.ToInt32(IPPort[1]), true);
                if (objAsyncSocketClient.Connected)
                {
                    objAsyncSocketClient.OnCommandReceived += async (obj) => await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                    objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                    objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;
                    _ = Task.Delay(3000);
                    // The listed game IDs get the eight-field JOINTBL with money type, stake type
                    // and max players. Every other ID gets the six-field form with TourneyID and
                    // TourneyIP. Fields are tab-separated and the line ends with a newline.
                    if (GameID == "1" || GameID == "13" || GameID == "2" || GameID == "14" || GameID == "3" || GameID == "6" || GameID == "18" || GameID == "19" || GameID == "20" || GameID == "21" || GameID == "23" || GameID == "24" || GameID == "25" || GameID == "26"){
                        objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\n",App.objMainUserViewModel.UserEmail, GameID, tableid, MoneyType, StakeType, Maxplayers, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                    }
                    else{
                        objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\n",App.objMainUserViewModel.UserEmail, TourneyID, tableid, TourneyIP, ModCommon.MyIPAddress ,App.objMainUserViewModel.UserId));
                    }
                    
                    // isStandup is cleared only after a connected rejoin, so a later EMPTYSEAT for
                    // my seat doesn't start another one. If the connection failed, it stays true.
                    isStandup = false;
                }
                return Task.CompletedTask;
            }
            catch (Exception)
            {
                return null;
            }
        }

        Task SocketReconnect()
        {
            try
            {
                // The timer body runs every five seconds until it either connects or uses up the
                // retry budget.
                ReconnectSocketTimer = new SharedTimer(TimeSpan.FromSeconds(5), (() =>
                {
                    string[] IPPort;
                    if (!IsTourney)
                    {
                        IPPort = ModCommon.GetServerIPPort((GameType)Convert.ToInt32(GameID));
                    }
                    else
                    {
                        IPPort = new string[] { TourneyIP, TourneyPORT };
                    }
                    // Worked example: after ReconnectSocket sets the budget to 5, failed ticks
                    // carry 4, 3, 2, 1, 0, so the fifth failure ends the retries.
                    int KeepAliveCounter = objAsyncSocketClient.KeepAliveCounter - 1;
                    objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(IPPort[0]), Convert.ToInt32(IPPort[1]), true);
                    objAsyncSocketClient.KeepAliveCounter = KeepAliveCounter;
                    objAsyncSocketClient.OnCommandReceived += async (reobj) => await ObjAsyncSocketClient_CommandReceivedAsync(reobj);
                    objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                    objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;
                    objAsyncSocketClient.OnNetworkStateChange += (obj1) => ObjAsyncSocketClient_OnNetworkStateChange(obj1);
                    if (objAsyncSocketClient != null)
                    {
                        if (objAsyncSocketClient.Connected)
                        {
                            // On success the timer is stopped, released and nulled before
                            // rejoining, so the next drop creates a fresh timer in
                            // ReconnectSocket.
                            ReconnectSocketTimer.Stop();
                            ReconnectSocketTimer.ReleaseMemory();
                            ReconnectSocketTimer = null;
                            AfterReconnect();
                            NoInternetConnection.Invoke(false);
                        }
                        else
                        {
                            objAsyncSocketClient.OnCommandReceived -= async (reobj) => await ObjAsyncSocketClient_CommandReceivedAsync(reobj);
                            objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                            objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
                            objAsyncSocketClient.OnNetworkStateChange -= (obj1) => ObjAsyncSocketClient_OnNetworkStateChange(obj1);
                            // The failed client is disconnected, and the timer stays running for
                            // the next try unless the budget is used up below.
                            objAsyncSocketClient.Disconnect();
                            // When the budget reaches zero the timer is stopped but kept, the
                            // no-connection state is cleared with false, and ServerNotReachable
                            // tells the view the server couldn't be reached.
                            if (KeepAliveCounter == 0)
                            {
                                ReconnectSocketTimer.Stop();
                                NoInternetConnection.Invoke(false);
                                ServerNotReachable?.Invoke();
                            }
                        }
                    }
                }), false, IsTourney ? TourneyIP : ModCommon.GetServerIPPort((GameType)Convert.ToInt32(GameID))[0])
                .Start();
            }
            catch (Exception exx)
            {
                ModCommon.TraceLog("Error GameLobby-UpdateGameLobbyTimer "+ exx.Message);
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Rejoins the table with the same two JOINTBL forms used by the stand-up rejoin. It sends
        /// nothing unless the current client reports itself connected.
        /// </summary>
        public void AfterReconnect()
        {
            try
            {
                if (objAsyncSocketClient != null)
                {
                    if (objAsyncSocketClient.Connected)
                    {
                        if (GameID == "1" || GameID == "13" || GameID == "2" || GameID == "14" || GameID == "3" || GameID == "6" || GameID == "18" || GameID == "19" || GameID == "20" || GameID == "21" || GameID == "23" || GameID == "24" || GameID == "25" || GameID == "26")
                        {
                            objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\n", App.objMainUserViewModel.UserEmail, GameID, tableid, MoneyType, StakeType, Maxplayers, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                        }
                        else
                        {
                            objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\n", App.objMainUserViewModel.UserEmail, TourneyID, tableid, TourneyIP, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Only chunks containing a newline are handled; a chunk without one is ignored rather than
        /// buffered.
        /// </summary>
        public async Task ObjAsyncSocketClient_CommandReceivedAsync(string strcmd)
        {
            if (strcmd.Contains("\n"))
            { 
                try
                {
                    // Removing "\r" lets CRLF input split cleanly. For example,
                    // "SEAT\t2\r\nCHIP\t3\n" yields "SEAT\t2" and "CHIP\t3", and the trailing
                    // empty piece is skipped.
                    strcmd = strcmd.Replace("\r", "");
                    List<string> strReceivedData = strcmd.Split('\n').ToList().ToList();
                    foreach (string msg in strReceivedData)
                    {
                        if (!string.IsNullOrWhiteSpace(msg))
                        {
                            MessageQueue.Enqueue(msg);
                        }
                    }

                    // Once every line of the chunk is queued, ProcessAllCommands drains the queue
                    // on the main thread.
                    await ProcessAllCommands();
                }
                catch (Exception) { }
            }
        }
    }
}

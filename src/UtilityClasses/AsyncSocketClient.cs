/*
 * Holds one TCP connection, reads it line by line on a background thread and raises each line as
 * OnCommandReceived with its newline put back. Connect runs at construction only when connectNow
 * is set. The shared Connected flag gates Send and decides whether the end of a read loop counts
 * as a drop by the server. SendCommand lets bindings send raw text.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    // The line socket to the lobby and table servers: one command a line, each received line raised as OnCommandReceived.
    public class AsyncSocketClient
    {
        public Socket ObjSocket;
        public bool Connected;
        public int KeepAliveCounter;
        public Command SendCommand { get; }

        public event Action<string> OnCommandReceived;
        public event Action<SocketAsyncEventArgs> OnDisconnected;
        public event Action<bool> OnConnected;
        public event Action<int> OnNetworkStateChange;

        public AsyncSocketClient(IPAddress ipAddress, int port, bool connectNow)
        {
            // The command parameter must be a string; the text is sent as given, so the caller
            // adds the line's newline itself.
            SendCommand = new Command(text => Send((string)text));
            if (connectNow)
                Connect(ipAddress, port);
        }

        void Connect(IPAddress ipAddress, int port)
        {
            try
            {
                ObjSocket = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                ObjSocket.Connect(new IPEndPoint(ipAddress, port));
                Connected = true;
                // Each read thread keeps the socket it was started for, so a loop that ends on a
                // replaced socket does not report the current one as lost.
                Socket socket = ObjSocket;
                new Thread(() => Receive(socket)) { IsBackground = true }.Start();
                OnConnected?.Invoke(true);
            }
            catch (Exception ex)
            {
                Connected = false;
                ModCommon.TraceLog("Error AsyncSocketClient Connect " + ex.Message);
            }
        }

        void Receive(Socket socket)
        {
            try
            {
                using (var reader = new StreamReader(new NetworkStream(socket, false), Encoding.UTF8))
                {
                    string line;
                    // ReadLine strips the line break and returns null when the server closes the
                    // stream; the handlers run on this thread, not on the UI thread.
                    while ((line = reader.ReadLine()) != null)
                        OnCommandReceived?.Invoke(line + "\n");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AsyncSocketClient Receive " + ex.Message);
            }
            // Disconnect clears Connected before closing, so a local close raises no
            // OnDisconnected; only an unexpected end does, with network state 0.
            if (socket == ObjSocket && Connected)
            {
                Connected = false;
                OnNetworkStateChange?.Invoke(0);
                OnDisconnected?.Invoke(new SocketAsyncEventArgs());
            }
        }

        void Send(string text)
        {
            try
            {
                if (Connected && ObjSocket != null)
                    ObjSocket.Send(Encoding.UTF8.GetBytes(text));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AsyncSocketClient Send " + ex.Message);
            }
        }

        public void Disconnect()
        {
            try
            {
                Connected = false;
                if (ObjSocket != null)
                {
                    ObjSocket.Shutdown(SocketShutdown.Both);
                    ObjSocket.Close();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AsyncSocketClient Disconnect " + ex.Message);
            }
        }
    }
}

// Stand-in for the poker company's servers: one process on 127.0.0.1 with an HTTP port (web API and pages) and a TCP lobby port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class Server : IDisposable
    {
        readonly object sync = new object();
        readonly Dictionary<string, Func<JObject, JObject>> api;
        readonly Dictionary<string, Action<Client, string[]>> commands;
        readonly List<Client> clients = new List<Client>();
        Data data;
        HttpListener http;
        TcpListener tcp;
        volatile bool stopped;

        public int HttpPort { get; private set; }
        public int TcpPort { get; private set; }
        public string Host { get; private set; }

        Server()
        {
            api = new Dictionary<string, Func<JObject, JObject>>(StringComparer.OrdinalIgnoreCase);
            commands = new Dictionary<string, Action<Client, string[]>>(StringComparer.Ordinal);
            AddApiMethods();
            AddLobbyCommands();
            AddTournamentMethods();
            AddLobbyTableMethods();
            AddTableCommands();
            AddPlayCommands();
            AddTourneyTableCommands();
            AddTableMenuCommands();
            AddTableInfoMethods();
            AddCashierMethods();
            AddCommonMethods();
            AddSettingsMethods();
            AddHistoryMethods();
        }

        public static Server Start(string dataFile = null, int httpPort = 7080, int tcpPort = 7001, string host = "127.0.0.1")
        {
            var server = new Server { Host = host, data = Data.Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json")) };
            try
            {
                server.tcp = new TcpListener(IPAddress.Loopback, tcpPort);
                server.tcp.Start();
                server.TcpPort = ((IPEndPoint)server.tcp.LocalEndpoint).Port;
                server.StartHttp(httpPort);
            }
            catch { server.Dispose(); throw; }
            Task.Run(server.AcceptClients);
            Task.Run(server.AcceptRequests);
            return server;
        }

        // HttpListener can't take port 0: pick a free port first and retry if someone else takes it meanwhile.
        void StartHttp(int port)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port;
                if (p == 0) { var probe = new TcpListener(IPAddress.Loopback, 0); probe.Start(); p = ((IPEndPoint)probe.LocalEndpoint).Port; probe.Stop(); }
                http = new HttpListener();
                http.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try { http.Start(); HttpPort = p; return; }
                catch (HttpListenerException) when (port == 0 && attempt < 5) { http.Close(); }
            }
        }

        public void Dispose()
        {
            List<Client> open;
            lock (sync) { stopped = true; open = new List<Client>(clients); }
            try { http?.Close(); } catch (ObjectDisposedException) { }
            tcp?.Stop();
            startTimer?.Dispose();
            foreach (var c in open) Close(c);
        }

        static void Log(string text) => Console.WriteLine("GameServer: " + text);

        static string Str(JObject args, string key) => args[key] is JValue v && v.Value != null ? Convert.ToString(v.Value, System.Globalization.CultureInfo.InvariantCulture) : null;

        // ---- HTTP ----

        async Task AcceptRequests()
        {
            while (!stopped)
            {
                HttpListenerContext ctx;
                try { ctx = await http.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            try
            {
                string path = ctx.Request.Url.AbsolutePath;
                if (ctx.Request.HttpMethod != "POST")
                {
                    Reply(ctx, 200, "text/html", "<html><body>ZenraVel: " + WebUtility.HtmlEncode(path) + "</body></html>");
                    return;
                }
                Func<JObject, JObject> method = null;
                if (!path.StartsWith("/api/", StringComparison.OrdinalIgnoreCase) || !api.TryGetValue(path.Substring(5), out method))
                {
                    Reply(ctx, 404, "application/json", new JObject { ["ResultFlag"] = 0, ["Message"] = "Unknown method" }.ToString(Formatting.None));
                    return;
                }
                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                JObject args;
                try { args = JObject.Parse(body); } catch (JsonException) { args = new JObject(); }
                JObject answer;
                lock (sync) answer = method(args);
                Reply(ctx, 200, "application/json", answer.ToString(Formatting.None));
            }
            catch (Exception ex)
            {
                Log("HTTP " + ex.Message);
                try { ctx.Response.Abort(); } catch (Exception) { }
            }
        }

        static void Reply(HttpListenerContext ctx, int status, string type, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type + "; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        // ---- TCP ----

        sealed class Client
        {
            public TcpClient Tcp;
            public StreamWriter Writer;
            public User User;
            public bool Closed;
        }

        async Task AcceptClients()
        {
            while (true)
            {
                TcpClient tcpClient;
                try { tcpClient = await tcp.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                var c = new Client { Tcp = tcpClient, Writer = new StreamWriter(tcpClient.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" } };
                lock (sync)
                {
                    if (stopped) { tcpClient.Close(); return; }
                    clients.Add(c);
                }
                _ = Task.Run(() => Talk(c));
            }
        }

        // One message a line, tab-separated fields, the command word first; nothing but LOGIN (or a table's JOINTBL) counts before it.
        void Talk(Client c)
        {
            try
            {
                var reader = new StreamReader(c.Tcp.GetStream(), new UTF8Encoding(false));
                string line;
                while (!c.Closed && (line = reader.ReadLine()) != null)
                {
                    line = line.TrimEnd('\r');
                    if (line.Trim().Length == 0) continue;
                    var fields = line.Split('\t');
                    Action<Client, string[]> handler;
                    if (!commands.TryGetValue(fields[0].Trim(), out handler)) { Log("unknown command: " + line); continue; }
                    lock (sync)
                        if (!c.Closed && (c.User != null || fields[0].Trim() == "LOGIN" || fields[0].Trim() == "JOINTBL")) handler(c, fields);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (Exception ex) { Log("TCP " + ex.Message); }
            finally { Close(c); }
        }

        void Send(Client c, string line)
        {
            try { if (!c.Closed) c.Writer.WriteLine(line); }
            catch (Exception) { Close(c); }
        }

        void Close(Client c)
        {
            lock (sync) { c.Closed = true; clients.Remove(c); }
            try { c.Tcp.Close(); } catch (Exception) { }
        }
    }
}

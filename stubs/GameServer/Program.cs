// Stand-in for the poker company's server machines: runs the GameServer until Ctrl+C or the end of stdin.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string dataFile = null;
            int httpPort = 7080, tcpPort = 7001;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--http") httpPort = int.Parse(args[i + 1]);
                else if (args[i] == "--tcp") tcpPort = int.Parse(args[i + 1]);
                else if (args[i] == "--data") dataFile = args[i + 1];
            }
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            using (var server = Server.Start(dataFile, httpPort, tcpPort))
            {
                Console.WriteLine("GameServer listening: http://" + server.Host + ":" + server.HttpPort + " tcp " + server.Host + ":" + server.TcpPort);
                new Thread(() => { while (Console.In.ReadLine() != null) { } done.Set(); }) { IsBackground = true }.Start();
                done.Wait();
            }
        }
    }
}

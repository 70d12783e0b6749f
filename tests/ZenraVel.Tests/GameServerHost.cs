// Starts the GameServer stand-in in-process on free ports and points the app at it (ZENRAVEL_SERVER).
using System;
using System.Linq;

namespace ZenraVel.Tests
{
    public static class GameServerHost
    {
        public static GameServer.Server Start(string dataFile = null)
        {
            // Ports of 0 let the server take free HTTP and TCP ports. Only the HTTP address is
            // given to the app, so this has to run before the app starts.
            var server = GameServer.Server.Start(dataFile, 0, 0);
            Environment.SetEnvironmentVariable("ZENRAVEL_SERVER", "127.0.0.1:" + server.HttpPort);
            return server;
        }

        // A player over the table server's line protocol, seated at a table; gives the first line that starts with one of the words
        // (none asked: it only writes).
        public static Func<string, string[], string> SeatOverSocket(GameServer.Server server, string email, int id, int table, int seat, int chips)
        {
            // The 20-second read timeout makes a missing reply fail the read instead of hanging
            // the test.
            var tcp = new System.Net.Sockets.TcpClient("127.0.0.1", server.TcpPort) { ReceiveTimeout = 20000 };
            var reader = new System.IO.StreamReader(tcp.GetStream());
            var writer = new System.IO.StreamWriter(tcp.GetStream()) { AutoFlush = true };
            Func<string, string[], string> send = (line, until) =>
            {
                // Every "ME" in the line becomes the e-mail, so a command must not hold those
                // letters anywhere else.
                if (line != null) writer.WriteLine(line.Replace("ME", email));
                if (until == null) return null;
                // Lines that match no word are skipped. The end of the stream gives null.
                for (string l; (l = reader.ReadLine()) != null;)
                    if (until.Any(l.StartsWith)) return l;
                return null;
            };
            // Joins and waits for MAINPOT, then sits and waits for the seat number, so the sender
            // it returns starts after the seat is confirmed.
            send($"JOINTBL\tME\t1\t{table}\t\t\t9\t\t{id}", new[] { "MAINPOT" });
            send($"SEATONTABLE\tME\t{chips}\t{seat}", new[] { "SETMYASEATNUMBER" });
            return send;
        }
    }
}

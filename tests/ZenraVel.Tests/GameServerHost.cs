// Starts the GameServer stand-in in-process on free ports and points the app at it (ZENRAVEL_SERVER).
using System;

namespace ZenraVel.Tests
{
    public static class GameServerHost
    {
        public static GameServer.Server Start()
        {
            var server = GameServer.Server.Start(null, 0, 0);
            Environment.SetEnvironmentVariable("ZENRAVEL_SERVER", "127.0.0.1:" + server.HttpPort);
            return server;
        }
    }
}

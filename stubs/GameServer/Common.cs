// Stand-in for the poker company's servers, the common screens: career sessions, feedback, the app version at sign-in, lobby outages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class Server
    {
        void AddCommonMethods()
        {
            api["GetCareerSessions"] = GetCareerSessions;
            api["GetFeedBackList"] = GetFeedBackList;
            api["CheckAppVersion"] = CheckAppVersion;
        }

        static int UserIdOf(JToken o) => (int?)o["UserId"] ?? 0;

        // The player's sessions of one game type (TEXAS, OMAHA, TEXASRIT, OMAHARIT, PLO5, PLO5RIT, SNG, MTT), newest first.
        JObject GetCareerSessions(JObject args) => new JObject
        {
            ["ResultFlag"] = 1,
            ["SessionList"] = new JArray(data.CareerSessions.Where(s => UserIdOf(s) == UserIdOf(args) && (string)s["GameType"] == Str(args, "GameType"))
                .OrderByDescending(s => (string)s["StartDate"]))
        };

        JObject GetFeedBackList(JObject args) =>
            new JObject { ["ResultFlag"] = 1, ["ObjFeedBackList"] = new JArray(data.Feedbacks.Where(f => UserIdOf(f) == UserIdOf(args))) };

        // An app older than the served version must update; maintenance shuts every app out.
        JObject CheckAppVersion(JObject args)
        {
            var v = data.AppVersion;
            bool old = !Version.TryParse(Str(args, "Version"), out var have) || have < Version.Parse((string)v["Version"]);
            return new JObject
            {
                ["ResultFlag"] = 1, ["IsUpdate"] = old, ["IsMaintenance"] = v["Maintenance"], ["UpdateURL"] = Absolute((string)v["UpdateURL"]),
                ["IOSDownloadLink"] = v["IOSDownloadLink"], ["IsIOSApproved"] = v["IsIOSApproved"]
            };
        }

        // The lobby machine goes down (its connections drop, new ones are refused) or comes back on the same port.
        public void SetLobbyDown(bool down)
        {
            if (!down)
            {
                tcp = new TcpListener(IPAddress.Loopback, TcpPort);
                tcp.Start();
                Task.Run(AcceptClients);
                return;
            }
            tcp.Stop();
            List<Client> open;
            lock (sync) open = new List<Client>(clients);
            foreach (var c in open) Close(c);
        }
    }
}

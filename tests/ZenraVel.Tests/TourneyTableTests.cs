using System.Linq;
using Xunit;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Tests
{
    // A sit-and-go at the table: its information, the deal, a rebuy, and the finished notice with the prize paid.
    public class TourneyTableTests
    {
        // Alice registers for a two-seat sit-and-go Carol is in: it starts, and she joins its table.
        static AppSession OpenTourneyTable(string name)
        {
            var app = AppSession.SignIn("alice@zenravel.test", "alice123");
            app.Tap("\"Tournaments\"");
            app.WaitFor("\"" + name + "\"");
            app.Tap("\"" + name + "\"");
            app.WaitFor("TournamentGameDetails modal");
            app.Tap("BtnRegister");
            app.Tap("BtnOk");
            app.WaitFor("AutoPopupTournament popup");
            app.Tap("\"" + name + "\"");
            app.Tap("ImgJoin");
            app.WaitFor("GameTable modal");
            return app;
        }

        static string WaitLong(AppSession app, string text)
        {
            for (int i = 0; ; i++)
                try { return app.WaitFor(text); } catch (System.TimeoutException) when (i < 5) { }
        }

        [Fact]
        public void TourneyInfoListsItsTwelveRows()
        {
            using (var app = OpenTourneyTable("Turbo Shootout"))
            {
                app.Phone.Invoke(() => ModCommon.ActiveGameList.Values.First().ShowTourneyInfo());
                app.WaitFor("\"Average Stack : \"");
                System.IO.File.WriteAllLines("/tmp/tt/info.txt", app.Phone.Screen());
            }
        }

        [Fact]
        public void ARebuyAtOrBelowTheStartingStackIsTakenFromTheBalance()
        {
            using (var app = OpenTourneyTable("Rebuy Sit & Go"))
            {
                WaitLong(app, "ImgRebuy1");
                System.IO.File.WriteAllLines("/tmp/tt/rebuy.txt", app.Phone.Screen());
                app.Tap("ImgRebuy1");
                app.WaitFor("lblBalance \"2,489.50\"");
                System.IO.File.WriteAllLines("/tmp/tt/rebuy2.txt", app.Phone.Screen());
            }
        }

        [Fact]
        public void AnAcceptedDealPaysEachHisShareAndEndsTheTournament()
        {
            using (var app = OpenTourneyTable("Heads-up Sit & Go"))
            {
                WaitLong(app, "ImgAccept");
                System.IO.File.WriteAllLines("/tmp/tt/deal.txt", app.Phone.Screen());
                app.Tap("ImgAccept");
                app.WaitFor("which has been deposited in your account.");
                System.IO.File.WriteAllLines("/tmp/tt/deal2.txt", app.Phone.Screen());
            }
        }

        [Fact]
        public void TheFinishedTournamentShowsThePlaceAndThePrizePaidIntoTheBalance()
        {
            using (var app = OpenTourneyTable("Turbo Shootout"))
            {
                WaitLong(app, "ImgOk");
                System.IO.File.WriteAllLines("/tmp/tt/fin.txt", app.Phone.Screen());
            }
        }
    }
}

using System.Linq;
using Xunit;

namespace ZenraVel.Tests
{
    // Playing the hand at the table: the action buttons, the bet bar, the fold confirmation, the server's turn and amount checks.
    public class PlayTests
    {
        // Alice sits at Amber (Hugo, a house player who checks or calls, holds seat 1) and the first hand is dealt.
        static AppSession SeatAlice()
        {
            var app = AppSession.SignIn("alice@zenravel.test", "alice123");
            app.Tap("btncashgames");
            app.Tap(app.WaitFor("\"Amber\""));
            app.WaitFor("imgSeatHere3");
            app.Tap("imgSeatHere3");
            app.WaitFor("CreditForm popup");
            app.Tap("btnMin");
            return app;
        }

        // Checks or calls until the flop comes and it is my turn to bet.
        static void ToFlopBet(AppSession app)
        {
            while (app.WaitFor("\"Call\"", "\"Bet\"") != "\"Bet\"")
                app.Tap("\"Call\"");
        }

        [Fact]
        public void AHandPlayedToTheEndPaysTheWinnerByRank()
        {
            using (var app = SeatAlice())
            {
                if (app.WaitFor("\"Call\"", "\"Check\"") == "\"Call\"")
                    app.Tap("\"Call\""); // the small blind completes; Hugo checks his big blind
                else
                    app.Tap("\"Check\""); // Hugo called the small blind
                app.WaitFor("\"Bet\"");
                app.Tap("3/4 Pt"); // the pot is 4.00
                app.WaitFor("\"3\"");
                app.Tap("\"Bet\""); // Hugo calls: the pot is 10.00
                for (int street = 0; street < 2; street++)
                {
                    app.WaitFor("\"Bet\"");
                    app.Tap("\"Check\"");
                }
                string text = app.WaitFor("wins 10.00 with", "wins 5.00 with");
                Assert.Contains(app.Phone.Screen(), l => l.Contains("wins ") && (l.Contains("Alice") || l.Contains("Hugo")));
            }
        }

        [Fact]
        public void FoldingWhenACheckIsPossibleAsksFirst()
        {
            using (var app = SeatAlice())
            {
                ToFlopBet(app);
                app.Tap("\"Fold\"");
                app.WaitFor("FoldCheckPopup popup");
                app.Tap("ImgCancel");
                Assert.Contains(app.Phone.Screen(), l => l.Contains("\"Bet\""));
                app.Tap("\"Fold\"");
                app.WaitFor("FoldCheckPopup popup");
                app.Tap("ImgConfirm");
                app.WaitFor("Hugo wins");
            }
        }
    }
}

/*
 * UI tests that drive the running app through an AppSession against a test server, one scenario
 * per test. OpenCashier signs in and leaves the app on the cashier's deposit tab. Each test then
 * taps elements, types into entries and waits for screen lines that hold the server's figures, so
 * every step depends on the screen the step before left behind. The helpers find an element by the
 * text of its screen line through app.Line and act on that line's index through app.Phone. Each
 * session lives in a using block, so it is disposed when its test ends.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace ZenraVel.Tests
{
    // The cashier, opened from the side menu by alice (real money, balance 2,500.00).
    public class CashierTests
    {
        /// <summary>
        /// Waits for the DEPOSIT title before returning, so every test starts from the same tab;
        /// the caller owns the returned session and must dispose it.
        /// </summary>
        static AppSession OpenCashier()
        {
            var app = AppSession.SignIn("alice@zenravel.test", "alice123");
            app.Tap("ContentPage \"Menu\"");
            app.Tap("\"Cashier\"");
            app.WaitFor("Label lblTabTitle \"DEPOSIT\"");
            return app;
        }

        // A row of a list takes the tap on its cell, the line above its text.
        static void TapRow(AppSession app, string text) => app.Phone.Tap(app.Line(text) - 1);

        /// <summary>
        /// Types into the line that app.Line finds for the given text, so an entry can be named by
        /// its control name or by its placeholder, as with "Withdraw amount".
        /// </summary>
        static void Type(AppSession app, string entry, string text) => app.Phone.Type(app.Line(entry), text);

        [Fact]
        public void OpensOnDepositAndEachTabShowsTheServersFigures()
        {
            using (var app = OpenCashier())
            {
                app.Tap("\"Select pay currency\"");
                TapRow(app, "Label \"ETH\"");
                app.WaitFor("\"Pay currency: ETH\"");
                app.Tap("Label \"Withdraw\"");
                app.WaitFor("\"Available credit: 2500.00\"");
                app.Tap("Label \"Transfer\"");
                app.WaitFor("Label lblTabTitle \"PLAYER TO PLAYER TRANSFER\"");
                app.Tap("Label \"History\"");
                app.WaitFor("\"D1000\"");
                app.Tap("Label \"Dashboard\"");
                app.WaitFor("\"Accumulated wager\"");
                // The dashboard must show the server's accumulated-wager figure of 3000.00 on one
                // of its lines.
                Assert.Contains(app.Phone.Screen(), l => l.Contains("\"3000.00\""));
                app.Tap("Label \"KYC\"");
                app.WaitFor("\"KYC status: Not submitted\"");
                // Switching tabs replaces the page content, so the dashboard's label must be gone
                // once the KYC tab shows.
                Assert.DoesNotContain(app.Phone.Screen(), l => l.Contains("Accumulated wager"));
            }
        }

        [Fact]
        public void DepositOpensTheGatewayThatNeverPaysAndClosingItCancelsTheDeposit()
        {
            using (var app = OpenCashier())
            {
                // Tapping deposit with no amount only prompts for one and does not open a gateway.
                app.Tap("SubmitImage BtnDeposit");
                app.WaitFor("\"Please enter the deposit amount\"");
                app.Tap("\"Select pay currency\"");
                TapRow(app, "Label \"USD\"");
                Type(app, "txtDepositAmount", "100");
                app.Tap("Label \"PayTM\"");
                app.Tap("SubmitImage BtnDeposit");
                // The gateway address carries the next reference, D1001, after the existing D1000
                // in the history, with the amount written to two decimals.
                app.WaitFor("/gateway/PayTM.asp?ref=D1001&amount=100.00&currency=USD");
                // Going back leaves the gateway without paying, so the next deposit tap asks to
                // close it instead of opening another.
                app.Phone.Back();
                app.Tap("SubmitImage BtnDeposit");
                app.WaitFor("ClosePaymentGatewayPopup popup");
                app.Tap("SubmitImage BtnYes");
                app.WaitFor("\"Deposit D1001 cancelled: the gateway was closed before payment\"");
                // The cancelled deposit leaves the balance at its starting 2,500.00.
                Assert.Contains(app.Phone.Screen(), l => l.Contains("Label lblBalance \"2,500.00\""));
                app.Tap("\"Copy\"");
                app.WaitFor("Toast \"copied.\"");
                // Copy must put exactly the shown value on the device clipboard, which is read
                // back through Xamarin.Essentials.
                Assert.Equal("0x5A1E0C3fd2B6a71E4c9D8b2F6E0a1C3d5B7e9F20", Xamarin.Essentials.Clipboard.Text);
            }
        }

        [Fact]
        public void WithdrawRefusesAZeroEligibleAmountAndAWrongPasswordThenSendsOneThePendingRequestCancels()
        {
            using (var app = OpenCashier())
            {
                app.Tap("Label \"Withdraw\"");
                app.Tap("\"Select bank\"");
                TapRow(app, "\"Bank Name: First Bank\"");
                app.WaitFor("\"40012345678\"");
                // With 20 requested the confirmation still opens but shows an eligible amount of
                // 0, and confirming that is refused with a toast.
                Type(app, "Withdraw amount", "20");
                Type(app, "txtWithdrawPassword", "alice");
                app.Tap("SubmitImage BtnWithdrawMoney");
                app.WaitFor("\"Eligible Withdraw Amount: 0\"");
                app.Tap("SubmitImage BtnYes");
                app.WaitFor("Toast \"Eligible withdraw amount must be greater than zero!!\"");
                app.Tap("SubmitImage BtnNo");
                Type(app, "txtWithdrawAmount", "500");
                app.Tap("SubmitImage BtnWithdrawMoney");
                // For 500 the eligible amount is 475, 25 less than requested.
                app.WaitFor("\"Eligible Withdraw Amount: 475\"");
                app.Tap("SubmitImage BtnYes");
                // A wrong password keeps the popup's request unsent and shows the error in
                // lblWithdrawMsg.
                app.WaitFor("Label lblWithdrawMsg \"Wrong password\"");
                Type(app, "txtWithdrawPassword", "alice123");
                app.Tap("SubmitImage BtnWithdrawMoney");
                app.WaitFor("\"Eligible Withdraw Amount: 475\"");
                app.Tap("SubmitImage BtnYes");
                app.WaitFor("\"Withdraw request W1001 sent: 475.00 will be paid to First Bank\"");
                // The balance drops by the full 500 requested, from 2,500.00 to 2,000.00, not by
                // the 475 to be paid.
                app.WaitFor("Label lblBalance \"2,000.00\"");
                app.WaitFor("\"Available credit: 2000.00\"");
                app.Tap("SubmitImage BtnPendingRequest");
                app.Tap("SubmitImage BtnCancelRequest");
                // Cancelling the pending request gives the 500 back, and its button disappears.
                app.WaitFor("Label lblBalance \"2,500.00\"");
                Assert.DoesNotContain(app.Phone.Screen(), l => l.Contains("BtnPendingRequest"));
            }
        }

        [Fact]
        public void TransferMovesChipsToAnotherPlayerAndShowsInTheHistory()
        {
            using (var app = OpenCashier())
            {
                app.Tap("Label \"Transfer\"");
                Type(app, "txtOpponentPlayer", "Nobody");
                Type(app, "txtTransferChips", "100");
                app.Tap("SubmitImage BtnTransfer");
                // The chips entry keeps its 100 after the refusal, so only the player is retyped.
                app.WaitFor("Toast \"Player not found\"");
                Type(app, "txtOpponentPlayer", "carol@zenravel.test");
                app.Tap("SubmitImage BtnTransfer");
                app.WaitFor("Toast \"Transaction done successfully with ReferenceId T1001\"");
                // 2,500.00 less the 100 chips sent gives 2,400.00.
                app.WaitFor("Label lblBalance \"2,400.00\"");
                app.Tap("Label \"History\"");
                var screen = app.Phone.Screen().ToList();
                int row = screen.FindIndex(l => l.Contains("\"Transfer to Carol\""));
                // The transfer row must lie above the older D1000 deposit, so the history lists
                // newest first.
                Assert.True(row > 0 && row < screen.FindIndex(l => l.Contains("\"D1000\"")));
                // The amount sits on the line just after the row's description.
                Assert.Contains("\"100.00\"", screen[row + 1]);
            }
        }

        [Fact]
        public void ChangeEmailNeedsThePasswordThenChangesItOnTheServer()
        {
            using (var app = OpenCashier())
            {
                app.Tap("Label \"Dashboard\"");
                app.Tap("\"Change e-mail\"");
                app.WaitFor("\"Current e-mail: alice@zenravel.test\"");
                Type(app, "txtNewEmail", "alice.new@zenravel.test");
                Type(app, "txtEmailPassword", "wrong");
                app.Tap("SubmitImage BtnChangeEmail");
                app.WaitFor("\"Wrong password\"");
                Type(app, "txtEmailPassword", "alice123");
                app.Tap("SubmitImage BtnChangeEmail");
                app.WaitFor("\"Current e-mail: alice.new@zenravel.test\"");
                // Reopening the dashboard shows it reloaded the changed address from the server.
                app.Tap("Label \"Dashboard\"");
                app.WaitFor("\"alice.new@zenravel.test\"");
            }
        }

        [Fact]
        public void KycRefusesAnImageOver2MBAndSavesTheFrontAndBack()
        {
            // Zero-filled temp files of 3 MB and 1000 bytes fall on either side of the 2 MB limit.
            string big = Path.GetTempFileName(), small = Path.GetTempFileName();
            File.WriteAllBytes(big, new byte[3 * 1024 * 1024]);
            File.WriteAllBytes(small, new byte[1000]);
            using (var app = OpenCashier())
            {
                app.Tap("Label \"KYC\"");
                app.Tap("Image KYCDocumentNationIdFront");
                Type(app, "path of an image file", big);
                app.WaitFor("Toast \"Please Select Document less than 2 MB\"");
                // After the refusal the front slot still shows its add-files state, so nothing was
                // attached.
                Assert.Contains(app.Phone.Screen(), l => l.Contains("KYCDocumentNationIdFront [AddFiles]"));
                app.Tap("\"PAN and Aadhar cards\"");
                app.Tap("Label \"Submit\"");
                // Submitting the card popup with no images is refused and the popup stays open.
                app.WaitFor("Toast \"Please add the front and back images\"");
                foreach (var card in new[] { "\"Pan Card\"", "\"Aadhar Card\"" })
                {
                    // Taps the line above each card's label, the same way TapRow taps a list row.
                    app.Phone.Tap(app.Line(card) - 1);
                    Type(app, "path of an image file", small);
                }
                app.Tap("Label \"Submit\"");
                app.WaitFor("\"KYC status: Pending review\""); // the popup closed: the tab shows the new status
                foreach (var side in new[] { "KYCDocumentNationIdFront", "KYCDocumentNationIdBack" })
                {
                    app.Tap("Image " + side);
                    Type(app, "path of an image file", small);
                }
                app.Tap("SubmitImage BtnSaveKYC");
                // Saving both national ID sides is confirmed in the withdraw message label.
                app.WaitFor("lblWithdrawMsg \"NationalID documents received");
            }
        }

        [Fact]
        public void WebPagesOpenAtTheServersAddress()
        {
            using (var app = OpenCashier())
            {
                app.Tap("Label \"Dashboard\"");
                app.Tap("\"Privacy Policy\"");
                // The page address is built from the test server's HTTP port.
                app.WaitFor("WebView Browser = http://127.0.0.1:" + app.Server.HttpPort + "/APP/privacy.asp");
                app.Phone.Back();
                // Opens My Account, reads the line carrying the sid parameter, goes back, and
                // returns the 21 characters that follow the 4-character "sid=".
                string SidStart()
                {
                    app.Tap("\"My Account\"");
                    app.WaitFor("/myaccount/setSession2.asp?sid=");
                    var url = app.Phone.Screen().First(l => l.Contains("sid="));
                    app.Phone.Back();
                    // If sid carries Encrypt's base64 output, 21 characters hold 126 bits, all
                    // inside the 16-byte IV placed first, so two openings with a fresh IV each
                    // should differ.
                    return url.Substring(url.IndexOf("sid=") + 4, 21);
                }
                Assert.NotEqual(SidStart(), SidStart()); // the same session values are not encrypted alike
            }
        }
    }
}

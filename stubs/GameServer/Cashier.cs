// Stand-in for the poker company's cashier: deposits at a payment gateway that never pays, withdrawals, transfers, history, e-mail and KYC documents.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed class CashierData
    {
        public string AdminWalletID, KYCNote;
        public List<string> PayCurrencies = new List<string>();
        public double WagerCharge, TDSRate, GatewayFee;
        public int NextReference = 1001;
        public Dictionary<int, CashierAccount> Accounts = new Dictionary<int, CashierAccount>();
    }

    public sealed class CashierAccount
    {
        public double TotalDeposit, TotalWithdrawal, AccumWager, AccumVIP;
        public string KYCStatus = "Not submitted";
        public JObject KYCDocuments;
        public List<Bank> Banks = new List<Bank>();
        public List<Transaction> Transactions = new List<Transaction>();
    }

    public sealed class Bank { public string BankID, MyBankName, AccountDetails; }

    public sealed class Transaction
    {
        public DateTime DATE;
        public double Amount;
        public string TYPE, REFERENCE, STATUS, BankName;
    }

    public sealed partial class Server
    {
        const int MaxDocumentBytes = 2 * 1024 * 1024;

        void AddCashierMethods()
        {
            Cashier("GetCurrencyList", (u, acc, a) => Ok(new JObject
            {
                ["PayCurrencyList"] = new JArray(data.Cashier.PayCurrencies.Select(c => new JObject { ["PayCurrency"] = c })),
                ["AdminWalletID"] = data.Cashier.AdminWalletID
            }));
            Cashier("GetDepositAmount", GetDepositAmount);
            Cashier("CloseDeposit", CloseDeposit);
            Cashier("GetRefrenceId", (u, acc, a) =>
            {
                var t = acc.Transactions.LastOrDefault(x => x.TYPE == "Deposit");
                return t == null ? Refuse("No deposit yet") : Ok(new JObject { ["STATUS"] = "Deposit " + t.STATUS, ["REFERENCE"] = t.REFERENCE });
            });
            Cashier("GetPlayerBanks", (u, acc, a) => Ok(new JObject { ["Banks"] = new JArray(acc.Banks.Select(b => new JObject { ["MyBankName"] = b.MyBankName, ["BankID"] = b.BankID })) }));
            Cashier("GetPlayerWithdrawAccountDetials", (u, acc, a) =>
                Ok(new JObject { ["AccountDetails"] = acc.Banks.FirstOrDefault(b => b.MyBankName == Str(a, "BankName"))?.AccountDetails ?? "" }));
            Cashier("GetCashOutAmount", WithdrawFigures);
            Cashier("WithdrwalAmountCurrencyConvert", Withdraw);
            Cashier("GetPendingWithdrawRequest", (u, acc, a) =>
            {
                var t = PendingWithdraw(acc);
                return Ok(new JObject { ["Pending"] = t == null ? JValue.CreateNull() : JObject.FromObject(new { t.REFERENCE, t.Amount, t.DATE, t.BankName }) });
            });
            Cashier("CancelWithdrawRequest", CancelWithdrawRequest);
            Cashier("SubmitPlayerToPlayerTransfer", Transfer);
            Cashier("ShowTransactionHistory", (u, acc, a) => Ok(new JObject
            {
                ["History"] = new JArray(Enumerable.Reverse(acc.Transactions).Select(t => JObject.FromObject(new { t.DATE, t.Amount, TYPE = t.STATUS == "Done" ? t.TYPE : t.TYPE + " " + t.STATUS, t.REFERENCE })))
            }));
            Cashier("GetDashboardData", (u, acc, a) => Ok(new JObject
            {
                ["Items"] = new JArray(new[] { ("Balance", Money(u.RealBalance)), ("Total deposit", Money(acc.TotalDeposit)), ("Total withdrawal", Money(acc.TotalWithdrawal)),
                    ("Accumulated wager", Money(acc.AccumWager)), ("VIP points", Money(acc.AccumVIP)), ("KYC status", acc.KYCStatus), ("E-mail", u.UserEmail) }
                    .Select(i => new JObject { ["DisplayKey"] = i.Item1, ["DisplayValue"] = i.Item2 }))
            }));
            api["ChangeEmailAddress"] = ChangeEmailAddress;
            Cashier("GetKYCStatus", (u, acc, a) => Ok(new JObject { ["Status"] = acc.KYCStatus, ["KYCNote"] = data.Cashier.KYCNote }));
            Cashier("SaveKycDocument", SaveKycDocument);
        }

        // A cashier call names the real-money player by Email.
        void Cashier(string method, Func<User, CashierAccount, JObject, JObject> f)
        {
            api[method] = args =>
            {
                var u = FindUser(Str(args, "Email"));
                if (u == null || u.IsPlayMoneyUser) return Refuse("The cashier is for real-money players only");
                if (!data.Cashier.Accounts.TryGetValue(u.UserId, out var acc)) data.Cashier.Accounts[u.UserId] = acc = new CashierAccount();
                return f(u, acc, args);
            };
        }

        static JObject Ok(JObject answer) { answer["ResultFlag"] = 1; return answer; }

        static JObject Refuse(string message) => new JObject { ["ResultFlag"] = 0, ["Message"] = message, ["STATUS"] = message, ["REFERENCE"] = "" };

        static double Num(JObject args, string key) => double.TryParse(Str(args, key), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;

        string NextReference(string prefix) => prefix + data.Cashier.NextReference++;

        static Transaction PendingWithdraw(CashierAccount acc) => acc.Transactions.FirstOrDefault(t => t.TYPE == "Withdraw" && t.STATUS == "Pending");

        // A balance changed: the lobby socket tells the player's app.
        void PushCredit(User u)
        {
            foreach (var c in clients.Where(c => c.User == u).ToList()) Send(c, "CREDITINFO\t" + Money(u.RealBalance) + "\t" + Money(u.PlayBalance));
        }

        JObject GetDepositAmount(User u, CashierAccount acc, JObject a)
        {
            double amount = Num(a, "Amount");
            string currency = Str(a, "PayCurrency"), gateway = Str(a, "Gateway");
            if (amount <= 0) return Refuse("Please enter the deposit amount");
            if (!data.Cashier.PayCurrencies.Contains(currency ?? "")) return Refuse("Please select the pay currency");
            if (gateway != "PayUMoney" && gateway != "PayTM") return Refuse("Please select a payment gateway");
            if (acc.Transactions.Any(t => t.TYPE == "Deposit" && t.STATUS == "Open")) return Refuse("A deposit is open at the gateway already");
            double pay = a.Value<bool>("IsFeePaidByUser") ? Math.Round(amount * (1 + data.Cashier.GatewayFee), 2) : amount;
            var deposit = new Transaction { DATE = DateTime.UtcNow, Amount = amount, TYPE = "Deposit", REFERENCE = NextReference("D"), STATUS = "Open" };
            acc.Transactions.Add(deposit);
            return Ok(new JObject
            {
                ["STATUS"] = "Deposit " + deposit.REFERENCE + " opened at " + gateway + ": pay " + Money(pay) + " " + currency + (a.Value<bool>("IsFixedRate") ? " at a fixed rate" : ""),
                ["REFERENCE"] = deposit.REFERENCE,
                ["URL"] = Absolute("/gateway/" + gateway + ".asp?ref=" + deposit.REFERENCE + "&amount=" + Money(pay) + "&currency=" + currency)
            });
        }

        JObject CloseDeposit(User u, CashierAccount acc, JObject a)
        {
            var deposit = acc.Transactions.FirstOrDefault(t => t.TYPE == "Deposit" && t.STATUS == "Open");
            if (deposit == null) return Refuse("No deposit is open");
            deposit.STATUS = "Cancelled";
            return Ok(new JObject { ["STATUS"] = "Deposit " + deposit.REFERENCE + " cancelled: the gateway was closed before payment" });
        }

        // The figures of a withdrawal: a wager charge while the wager stays under the deposits, TDS on the net winnings.
        JObject WithdrawFigures(User u, CashierAccount acc, JObject a)
        {
            double amount = Num(a, "Amount");
            if (amount <= 0) return Refuse("Please enter the withdraw amount");
            if (!acc.Banks.Any(b => b.BankID == Str(a, "BankID"))) return Refuse("Please select a bank");
            if (amount > u.RealBalance) return Refuse("Insufficient balance");
            if (PendingWithdraw(acc) != null) return Refuse("You have a pending withdraw request already");
            double wager = acc.AccumWager < acc.TotalDeposit ? data.Cashier.WagerCharge : 0;
            double tds = Math.Round(Math.Max(0, acc.TotalWithdrawal + amount - acc.TotalDeposit) * data.Cashier.TDSRate, 2);
            return Ok(new JObject
            {
                ["WithdrawAmount"] = amount, ["ActualWithdraw"] = Math.Max(0, amount - wager - tds), ["WagerCharge"] = wager, ["AccumWagere"] = acc.AccumWager,
                ["ExpectedVIPPoint"] = Math.Floor(acc.AccumWager / 10), ["AccumVIP"] = acc.AccumVIP, ["TDSAmount"] = tds,
                ["TotalWithdrawal"] = acc.TotalWithdrawal, ["TotalDeposit"] = acc.TotalDeposit
            });
        }

        JObject Withdraw(User u, CashierAccount acc, JObject a)
        {
            if (Str(a, "Password") != u.Password) return Refuse("Wrong password");
            var figures = WithdrawFigures(u, acc, a);
            if ((int)figures["ResultFlag"] == 0) return figures;
            if ((double)figures["ActualWithdraw"] <= 0) return Refuse("Eligible withdraw amount must be greater than zero");
            if (string.IsNullOrWhiteSpace(Str(a, "AccountNo"))) return Refuse("Please enter the account number");
            double amount = Num(a, "Amount");
            var bank = acc.Banks.First(b => b.BankID == Str(a, "BankID"));
            var withdraw = new Transaction { DATE = DateTime.UtcNow, Amount = amount, TYPE = "Withdraw", REFERENCE = NextReference("W"), STATUS = "Pending", BankName = bank.MyBankName };
            acc.Transactions.Add(withdraw);
            u.RealBalance -= amount;
            acc.TotalWithdrawal += amount;
            if (!string.IsNullOrWhiteSpace(Str(a, "WalletID"))) u.UserWalletID = Str(a, "WalletID").Trim();
            PushCredit(u);
            return Ok(new JObject
            {
                ["STATUS"] = "Withdraw request " + withdraw.REFERENCE + " sent: " + Money((double)figures["ActualWithdraw"]) + " will be paid to " + bank.MyBankName,
                ["REFERENCE"] = withdraw.REFERENCE
            });
        }

        JObject CancelWithdrawRequest(User u, CashierAccount acc, JObject a)
        {
            var withdraw = PendingWithdraw(acc);
            if (withdraw == null || withdraw.REFERENCE != Str(a, "REFERENCE")) return Refuse("No pending withdraw request " + Str(a, "REFERENCE"));
            withdraw.STATUS = "Cancelled";
            u.RealBalance += withdraw.Amount;
            acc.TotalWithdrawal -= withdraw.Amount;
            PushCredit(u);
            return Ok(new JObject { ["STATUS"] = "Withdraw request " + withdraw.REFERENCE + " cancelled: " + Money(withdraw.Amount) + " back in your balance", ["REFERENCE"] = withdraw.REFERENCE });
        }

        // Chips to another real-money player, named by name or e-mail.
        JObject Transfer(User u, CashierAccount acc, JObject a)
        {
            string name = (Str(a, "ToPlayer") ?? "").Trim();
            double chips = Num(a, "Chips");
            var to = data.Users.FirstOrDefault(x => !x.IsPlayMoneyUser && (string.Equals(x.UserName, name, StringComparison.OrdinalIgnoreCase) || string.Equals(x.UserEmail, name, StringComparison.OrdinalIgnoreCase)));
            if (to == null) return Refuse("Player not found");
            if (to == u) return Refuse("You cannot transfer chips to yourself");
            if (chips <= 0) return Refuse("Please enter the chips to transfer");
            if (chips > u.RealBalance) return Refuse("Insufficient balance");
            if (!data.Cashier.Accounts.TryGetValue(to.UserId, out var toAcc)) data.Cashier.Accounts[to.UserId] = toAcc = new CashierAccount();
            string reference = NextReference("T");
            u.RealBalance -= chips;
            to.RealBalance += chips;
            acc.Transactions.Add(new Transaction { DATE = DateTime.UtcNow, Amount = chips, TYPE = "Transfer to " + to.UserName, REFERENCE = reference, STATUS = "Done" });
            toAcc.Transactions.Add(new Transaction { DATE = DateTime.UtcNow, Amount = chips, TYPE = "Transfer from " + u.UserName, REFERENCE = reference, STATUS = "Done" });
            PushCredit(u);
            PushCredit(to);
            return Ok(new JObject { ["STATUS"] = "Successfull", ["REFERENCE"] = reference });
        }

        JObject ChangeEmailAddress(JObject a)
        {
            var u = FindUser(Str(a, "OldEmail"));
            string email = (Str(a, "NewEmail") ?? "").Trim();
            if (u == null || Str(a, "Password") != u.Password) return Refuse("Wrong password");
            if (!System.Text.RegularExpressions.Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) return Refuse("Please enter a valid e-mail address");
            if (FindUser(email) != null) return Refuse("That e-mail address is in use already");
            u.UserEmail = email;
            u.IsEmailVerified = true;
            return Ok(new JObject { ["STATUS"] = "Your e-mail address is now " + email, ["IsEmailVerified"] = true });
        }

        JObject SaveKycDocument(User u, CashierAccount acc, JObject a)
        {
            string front = Str(a, "Front"), back = Str(a, "Back");
            if (string.IsNullOrEmpty(front) || string.IsNullOrEmpty(back)) return Refuse("Please add the front and back images");
            if (Convert.FromBase64String(front).Length > MaxDocumentBytes || Convert.FromBase64String(back).Length > MaxDocumentBytes) return Refuse("Please Select Document less than 2 MB");
            string docType = Str(a, "DocType");
            if (!string.IsNullOrWhiteSpace(Str(a, "PANCardNumber")) || !string.IsNullOrWhiteSpace(Str(a, "AdharCardNumber")))
            {
                if ((Str(a, "PANCardNumber") ?? "").Trim().Length != 10) return Refuse("Please enter the 10 characters of the PAN card number");
                if (!System.Text.RegularExpressions.Regex.IsMatch(Str(a, "AdharCardNumber") ?? "", @"^\d{12}$")) return Refuse("Please enter the 12 digits of the Aadhar card number");
                if (string.IsNullOrWhiteSpace(Str(a, "PlayerFirstName")) || string.IsNullOrWhiteSpace(Str(a, "PlayerLastName"))) return Refuse("Please enter your first and last name");
                docType = "PAN and Aadhar";
            }
            acc.KYCDocuments = new JObject { ["DocType"] = docType, ["FrontName"] = Str(a, "FrontName"), ["BackName"] = Str(a, "BackName"), ["PANCardNumber"] = Str(a, "PANCardNumber"), ["AdharCardNumber"] = Str(a, "AdharCardNumber") };
            acc.KYCStatus = "Pending review";
            return Ok(new JObject { ["STATUS"] = docType + " documents received: KYC status " + acc.KYCStatus, ["Status"] = acc.KYCStatus });
        }
    }
}

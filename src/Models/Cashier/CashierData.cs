using System;

namespace ZenraVel.Models.Cashier
{
    // A currency the cashier takes deposits in.
    public class PayCurrencyData
    {
        public string PayCurrency { get; set; }
    }

    // One row of the player's transaction history.
    public class TransactionHistoryData
    {
        public DateTime DATE { get; set; }
        public double Amount { get; set; }
        public string TYPE { get; set; }
        public string REFERENCE { get; set; }
    }

    // The player's withdraw request that waits for the cashier.
    public class PendingWithdrawTrans
    {
        public string REFERENCE { get; set; }
        public double Amount { get; set; }
        public DateTime DATE { get; set; }
        public string BankName { get; set; }
    }
}

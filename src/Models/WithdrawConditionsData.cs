/*
 * Plain data class holding nine doubles of withdrawal figures. Each is zero until set, and this
 * code computes no relation between them.
 */
namespace ZenraVel.Models
{
    // The server's figures for a withdrawal before it is confirmed.
    public class WithdrawConditionsData
    {
        public double WithdrawAmount { get; set; }
        public double ActualWithdraw { get; set; }
        public double WagerCharge { get; set; }
        public double AccumWagere { get; set; }
        public double ExpectedVIPPoint { get; set; }
        public double AccumVIP { get; set; }
        public double TDSAmount { get; set; }
        public double TotalWithdrawal { get; set; }
        public double TotalDeposit { get; set; }
    }
}

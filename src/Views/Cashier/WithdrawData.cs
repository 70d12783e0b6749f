/*
 * Holds one key and value as two settable strings for display.
 */
namespace ZenraVel.Views.Cashier
{
    public class WithdrawData
    { 
        public string DisplayKey { get; set; }
        public string DisplayValue { get; set; }
    }
}

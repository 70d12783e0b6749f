namespace ZenraVel.Models
{
    // The server's answer to a cashier request: its status text and the transaction's reference.
    public class TransactionResponse
    {
        public string STATUS { get; set; }
        public string REFERENCE { get; set; }
    }
}

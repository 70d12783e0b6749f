using System.Collections.Generic;

namespace ZenraVel.Views.Cashier
{
    // The withdraw bank picker tells the cashier the bank chosen (name, id and its saved account, if any).
    public delegate void WithdrawBankMenuCommandDelegate(List<string> ArrBank);
    public delegate void DisableAcctNumFieldWithDrawDelegate();
}

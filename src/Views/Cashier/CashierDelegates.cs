using System.Collections.Generic;

namespace ZenraVel.Views.Cashier
{
    // The withdraw bank picker tells the cashier the bank chosen (name, id and its saved account, if any).
    public delegate void WithdrawBankMenuCommandDelegate(List<string> ArrBank);
    public delegate void DisableAcctNumFieldWithDrawDelegate();
    public delegate void BankMenuCommandDelegate(List<string> BankIDs, List<string> BankNames);
    public delegate void SavedBankMenuCommandDelegate(List<string> BankNames, List<int> Indexs);
    public delegate void SelectDeposiBankCommandDelegate(dynamic Bank);
}

/*
 * Shows a popup list of banks built from a dynamic collection. When a bank is tapped, it becomes
 * the only selected entry, stored withdraw account details for it are fetched from the view model,
 * and the result goes to subscribers through WithdrawBankMenuCommand before the popup closes
 * itself. The two opacity fields act as a selection flag, where ImageOpacity2 equal to 1 marks the
 * chosen bank. DisableAcctNumFieldWithDraw is raised first when the fetched details split into at
 * least two parts. Errors are logged through ModCommon.TraceLog instead of being rethrown.
 */
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Cashier;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankListForWithdrawPopup : PopupPage
    {
        /// <summary>
        /// Holds the same AllBanks instances the list view displays, so a tapped item can be found
        /// and reset through this collection.
        /// </summary>
        IEnumerable<CashierViewModel.AllBanks> BankListData;
        public event WithdrawBankMenuCommandDelegate WithdrawBankMenuCommand;
        public event DisableAcctNumFieldWithDrawDelegate DisableAcctNumFieldWithDraw;
        CashierViewModel vm = new CashierViewModel();
        /// <summary>
        /// TempObj is enumerated dynamically, so each item must expose MyBankName and BankID
        /// readable as strings or the cast throws at runtime.
        /// </summary>
        public BankListForWithdrawPopup(dynamic TempObj)
        {
            BindingContext = vm;
            InitializeComponent();
            var BankList = new System.Collections.ObjectModel.ObservableCollection<CashierViewModel.AllBanks>();
            CashierViewModel.AllBanks NewBank;
            foreach (var item in TempObj)
            {
                NewBank = new CashierViewModel.AllBanks();
                // Every bank starts unselected: ImageOpacity1 is 1 and ImageOpacity2 is 0.
                NewBank.ImageOpacity1 = 1;
                NewBank.ImageOpacity2 = 0;
                NewBank.MyBankName = ((string)item.MyBankName);
                NewBank.BankID = ((string)item.BankID);
                BankList.Add(NewBank);
            }
            BankListData = BankList;
            BankListView.ItemsSource = BankListData;
        }

        private void BankItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                BankListItemTapped(e.Item);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message);
            }
        }
        public async void BankListItemTapped(dynamic ObjTemp)
        {
            try
            {
                string DeserializedAcctData;
                // Clearing every flag first leaves at most one bank selected, because the tapped
                // item is the same object held in BankListData.
                foreach (CashierViewModel.AllBanks item in BankListData)
                {
                    item.ImageOpacity2 = 0;
                    item.ImageOpacity1 = 1;
                }
                ObjTemp.ImageOpacity1 = 0;
                ObjTemp.ImageOpacity2 = 1;
                var SelectedData = BankListData.Where(x => x.ImageOpacity2 == 1);
                // ArrBank receives the name and then the ID of the first selected bank, and the
                // loop stops after one entry.
                List<string> ArrBank = new List<string>();
                foreach (var item in SelectedData)
                {
                    ArrBank.Add(item.MyBankName);
                    ArrBank.Add(item.BankID);
                    break;
                }
                // Only the bank name is passed to the lookup, and the reply is read as a
                // JSON-encoded string.
                DeserializedAcctData = JsonConvert.DeserializeObject<string>(await vm.GetPlayerWithdrawAccountDetials(ArrBank[0]));
                if (!string.IsNullOrWhiteSpace(DeserializedAcctData))
                {
                    // A reply such as "A|B" extends ArrBank to [name, id, "A", "B"], and any parts
                    // after the second are ignored.
                    string[] TempArrdata = DeserializedAcctData.Split('|');
                    if (TempArrdata.Length > 1)
                    {
                        ArrBank.Add(TempArrdata[0]);
                        ArrBank.Add(TempArrdata[1]);
                        DisableAcctNumFieldWithDraw?.Invoke();
                    }
                }
                if (ArrBank.Count > 0)
                {
                    WithdrawBankMenuCommand?.Invoke(ArrBank);
                    // Popping only when the stack is non-empty skips the pop when no popup remains
                    // open.
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                        await PopupNavigation.Instance.PopAsync();
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message);
            }
        }
        async void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex) { };
        }
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}

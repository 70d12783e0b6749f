/*
 * Shows a caller-supplied bank list in a popup. When a row is tapped, it marks that row as the
 * only selected bank and reports the choice through one of three events, picked by the caller's
 * mode string, then closes itself. The constructor's list is both the ListView source and the
 * collection scanned for selection, so selection state lives in each item's two opacity
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Cashier;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace ZenraVel.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankListPopup : PopupPage
    {
        CashierViewModel vm = new CashierViewModel();

        IEnumerable<CashierViewModel.AllBanks> BankListData;
        string CallFromName;

        /// <summary>
        /// TempObj must be a sequence of AllBanks items, because the dynamic value is converted to
        /// the typed field at runtime and a mismatch throws there. Callers should subscribe to the
        /// event that matches the CallFrom value they pass.
        /// </summary>
        public BankListPopup(dynamic TempObj, string CallFrom)
        {
            BindingContext = vm;
            InitializeComponent();

            BankListView.ItemsSource = TempObj;
            BankListData = TempObj;

            CallFromName = CallFrom;
        }

        #region DELEGATE SETUP
        public event BankMenuCommandDelegate BankMenuCommand;
        public event SavedBankMenuCommandDelegate SaveBankMenuCommand;
        public event SelectDeposiBankCommandDelegate SelectDepositBankMenuCommand;
        #endregion


        #region BANK ITEM TAPPED
        private void BankItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tap that carries no item is ignored and nothing is raised.
                if (e.Item == null)
                {
                    return;
                }

                BankListItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message.ToString());
            }
        }


        public async void BankListItemTapped(dynamic ObjTemp)
        {
            try
            {
                // Every row is reset to unselected before the tapped row is flagged. This leaves
                // at most one item with ImageOpacity2 == 1, which the branches below rely on when
                // they filter by that flag. If ObjTemp is not in BankListData, nothing matches and
                // no event fires.
                foreach (var x in BankListData)
                {
                    x.ImageOpacity2 = 0;
                    x.ImageOpacity1 = 1;
                }

                ObjTemp.ImageOpacity1 = 0;
                ObjTemp.ImageOpacity2 = 1;

                if (CallFromName == "CallFromAddBank")
                {
                    // Both lists hold the same single selected row. For example, tapping the third
                    // of five banks yields one ID and one name.
                    List<string> sendBankingIDs = BankListData.Where(x => x.ImageOpacity2 == 1).Select(x => x.BankID).ToList();
                    List<string> finalBankName = BankListData.Where(x => x.ImageOpacity2 == 1).Select(x => x.MyBankName).ToList();

                    if (sendBankingIDs.Count > 0)
                    {
                        BankMenuCommand?.Invoke(sendBankingIDs, finalBankName);

                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            await PopupNavigation.Instance.PopAsync(true);
                        }
                    }
                }
                else if (CallFromName == "CallFromBankDetails")
                {
                    // Despite its name, this list carries bank names, paired index for index with
                    // the Index values.
                    List<string> sendBankingIDs = BankListData.Where(x => x.ImageOpacity2 == 1).Select(x => x.MyBankName).ToList();
                    List<int> sendIndexs = BankListData.Where(x => x.ImageOpacity2 == 1).Select(x => x.Index).ToList();

                    if (sendBankingIDs.Count > 0)
                    {
                        SaveBankMenuCommand?.Invoke(sendBankingIDs, sendIndexs);

                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            await PopupNavigation.Instance.PopAsync(true);
                        }
                    }
                }
                else if (CallFromName == "CallFromSelectDepositBank")
                {
                    // SingleOrDefault would throw if two rows were flagged. The reset above
                    // prevents that, and the catch below would log it.
                    dynamic ResultItem = BankListData.SingleOrDefault(x => x.ImageOpacity2 == 1);

                    if (ResultItem != null)
                    {
                        SelectDepositBankMenuCommand?.Invoke(ResultItem);
                                       
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            await PopupNavigation.Instance.PopAsync(true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString());
            }
        }

        #endregion

        #region COMMON PAGE LAYOUT
        /// <summary>
        /// Closes the popup without raising any event. PopAsync is not awaited, and failures are
        /// swallowed.
        /// </summary>
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returning false leaves the back press to the popup's default handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
        #endregion
    }
}

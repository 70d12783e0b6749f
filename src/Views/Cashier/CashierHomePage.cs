/*
 * Sets up the cashier page: its view model, the history item template, the withdraw-confirm hook
 * and the tab it was opened for. A player whose email is not verified is sent to the EMAIL tab
 * first; otherwise ShowHideTab decides. Tab taps, note links, web links and the KYC upload each
 * read their target from the tap's parameter or open a popup, and the dashboard and history
 * loaders fill their lists from the view model, logging any failure.
 */
using System;
using System.Collections;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Cashier;
using ZenraVel.Views.CommanPages;

namespace ZenraVel.Views.Cashier
{
    // The cashier's start, its tab line and the popups its tabs open.
    public partial class CashierHomePage
    {
        CashierViewModel vm = new CashierViewModel();
        string BindEmailFromTab;
        IEnumerable _TransHistoryListForDeposit;
        CancelWithdrawRequest ObjCancelWithdrawRequest;
        WithdrawConfirmPopup ObjWithdrawConfirmPopup;
        // GetFileSize refuses a document of more than three times this: over 2 MB.
        readonly double MaxLength = 2 * 1024 * 1024 / 3d;

        public CashierHomePage(string tab)
        {
            InitializeComponent();
            BindingContext = vm;
            HistoryListCollectionView.ItemTemplate = CreateTransactionItemTemplate();
            vm.ShowWithdrawConfirm += OnShowWithdrawConfirmPopup;
            BindEmailFromTab = tab;
            if (App.objMainUserViewModel.IsEmailVerified)
                ShowHideTab();
            else
                SetTabs("EMAIL");
        }

        void OnTabClick(object sender, EventArgs args)
        {
            var tab = (string)((TappedEventArgs)args).Parameter;
            // WITHDRAW goes through OnRefreshWithdrawTab rather than SetTabs; every other tab name
            // is passed straight to SetTabs.
            if (tab == "WITHDRAW")
                OnRefreshWithdrawTab();
            else
                SetTabs(tab);
        }

        // The withdraw tab's notes: the pending request's button when there is one.
        async void GetPaymentgatewayNotes()
        {
            await CheckPendingWithdrawRequests();
        }

        async void BindDashBoardData()
        {
            try
            {
                DashboardListView.ItemsSource = await vm.GetDashboardData();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BindDashBoardData " + ex.Message);
            }
        }

        // The dashboard's last five transactions.
        async void GetHistory()
        {
            try
            {
                // A null result sets ItemsSource to null instead of throwing; when there are fewer
                // than five transactions, all of them are shown.
                DashboardHistoryList.ItemsSource = (await vm.ShowTransactionHistory())?.Take(5).ToList();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-GetHistory " + ex.Message);
            }
        }

        void ProgressStart()
        {
            // ProgressStart and ProgressStop only flip vm.IsShowLoadrPage, so each start needs a
            // matching stop to turn the flag off again.
            vm.IsShowLoadrPage = true;
        }

        void ProgressStop()
        {
            vm.IsShowLoadrPage = false;
        }

        async void OnNoteClick(object sender, EventArgs args)
        {
            await PopupNavigation.Instance.PushAsync(new CashierDepositNotePopup((string)((TappedEventArgs)args).Parameter), true);
        }

        async void OnUploadKYCClick(object sender, EventArgs args)
        {
            var ObjUploadKYCDocument = new UploadKYCDocument();
            // Subscribing before the push means that closing the popup, which raises PopupClose,
            // reaches OnCloseKYCPopup.
            ObjUploadKYCDocument.PopupClose += OnCloseKYCPopup;
            await PopupNavigation.Instance.PushAsync(ObjUploadKYCDocument, true);
        }

        async void OnWebPageClick(object sender, EventArgs args)
        {
            await PopupNavigation.Instance.PushAsync(new ProfileWebView((string)((TappedEventArgs)args).Parameter) { IsPageOpen = true }, true);
        }
    }
}

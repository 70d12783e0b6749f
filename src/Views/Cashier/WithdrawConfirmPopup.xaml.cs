/*
 * Shows a pending withdrawal's figures from a data object supplied at construction and lets the
 * user confirm or cancel it. The labels are filled each time the page appears. Confirming goes
 * ahead only when the eligible amount converts to a number above zero. The popup is removed from
 * the popup stack before PopupConfirm or PopupClose fires, so subscribers run once it is off the
 * stack. The back button raises PopupClose without removing the page itself.
 */
using ZenraVel.UtilityClasses;
using ZenraVel.Views.CocossharpGameTable.POPUPPAGES;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WithdrawConfirmPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public bool IsPageOpen = false;

        public event PopupCloseDelegate PopupConfirm;
        public event PopupCloseDelegate PopupClose;

        /// <summary>
        /// Kept for the page's lifetime and read again on every appearance and on confirm.
        /// </summary>
        Models.WithdrawConditionsData ObjWithdrawData;

        public WithdrawConfirmPopup(Models.WithdrawConditionsData ObjWithdraw)
        {
            InitializeComponent();

            ObjWithdrawData = ObjWithdraw;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Refilling here means the labels show the held data each time the page comes on
            // screen.
            ShowWithdrawDataList();
        }

        public void ShowWithdrawDataList()
        {
            try
            {
                this.lblWithdrawAmount.Text = "Withdraw Amount : " + ObjWithdrawData.WithdrawAmount;
                this.lblActualWithdrawAmount.Text = "Eligible Withdraw Amount: " + ObjWithdrawData.ActualWithdraw;
                this.lblWagerCharge.Text = "Wager Charge : " + ObjWithdrawData.WagerCharge;
                this.lblAccumWager.Text = "Accumulated Wager : " + ObjWithdrawData.AccumWagere;
                this.lblExpectedVIP.Text = "Expected VIP Point : " + ObjWithdrawData.ExpectedVIPPoint;
                this.lblAccumVIP.Text = "Accumulated VIP : " + ObjWithdrawData.AccumVIP;
                this.lblTDS.Text = "TDS Amount : " + ObjWithdrawData.TDSAmount;

                // For example, a TotalWithdrawal of "500" and a TotalDeposit of "300" give 200,
                // shown as "200 = 500 - 300 ". A value that does not convert throws and is logged,
                // so labels set earlier stay filled.
                var Deduction = (Convert.ToDouble(ObjWithdrawData.TotalWithdrawal) - Convert.ToDouble(ObjWithdrawData.TotalDeposit));
                this.lblFormulaValues.Text = string.Format("{0} = {1} - {2} ", Deduction, ObjWithdrawData.TotalWithdrawal, ObjWithdrawData.TotalDeposit);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowWithdrawDataList : " + ex.Message);
            }
        }


        async void OnBtnYes(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // An amount of zero or less shows a toast and leaves the popup open.
                if (Convert.ToDouble(ObjWithdrawData.ActualWithdraw) > 0)
                {
                    // Awaiting removal first means PopupConfirm handlers run with this page
                    // already off the stack.
                    await ClosePopup();

                    PopupConfirm?.Invoke();
                }
                else
                    CustomToast.ShortMessage("Eligible withdraw amount must be greater than zero!!");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnYes " + Ex.Message);
            }
        }
        async void OnBtnNo(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                await ClosePopup();
                PopupClose?.Invoke();
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnNo " + Ex.Message);
            }
        }



        async void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                await ClosePopup();
                PopupClose?.Invoke();
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnClosePopup " + Ex.Message);
            }
        }

        public async Task ClosePopup()
        {
            try
            {
                // The Contains check makes a second call do nothing once the page is gone.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                    await PopupNavigation.Instance.RemovePageAsync(this, true);
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup-ClosePopup " + Ex.Message);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false lets the default back handling close the page after the event fires.
            PopupClose?.Invoke();
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Drops the view tree when the page leaves the screen.
            Content = null;
        }
    }
}

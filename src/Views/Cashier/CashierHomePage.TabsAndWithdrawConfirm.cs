/*
 * Controls which cashier tab panels are visible and handles closing and confirming the withdraw
 * confirmation popup. ShowHideTab builds the tabs only for a user whose email is verified, and
 * HideAllTabs hides every panel and its box. The withdraw handlers change state on the shared view
 * model `vm`. Every method catches its own exceptions and sends the message to ModCommon.TraceLog
 * instead of rethrowing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Threading.Tasks;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.ActionButton;
using ZenraVel.Views.Cashier.SubPages;
using ZenraVel.Resources.Strings;
using ZenraVel.NativeControls;
using ZenraVel.SubPages.ClubPages;
using ZenraVel.Models.Cashier;

namespace ZenraVel.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
		public async Task ShowHideTab()
        {
            try
            {
                // If the email is not verified, nothing happens and the tabs keep whatever state
                // they already had.
                if (App.objMainUserViewModel.IsEmailVerified)
                    {                  
                    SetTabs(BindEmailFromTab);
                    }
            }
			catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-PopupCloseCommand " + ex.Message);
            }    
        }
		public async Task HideAllTabs()
        {
            try
            {
			    // Each tab is hidden inside a one-millisecond animation with rate 1, so the
			    // IsVisible change runs from the animation callback rather than at once. Each
			    // handle name is different.
			    this.DepositMoney.Animate("HIDETAB1", new Animation(v => this.DepositMoney.IsVisible = false, 0d, 1d), 1u, 1u, Easing.Linear);

                this.WithdrawMoney.Animate("HIDETAB2", new Animation(v => this.WithdrawMoney.IsVisible = false, 0d, 1d), 1u, 1u, Easing.Linear);

                this.AddBank.Animate("HIDETAB3", new Animation(v => this.AddBank.IsVisible = false, 0d, 1d), 1u, 1u, Easing.Linear);

                this.History.Animate("HIDETAB4", new Animation(v => this.History.IsVisible = false, 0d, 1d), 1u, 1u, Easing.Linear);

                this.Profile.Animate("HIDETAB5", new Animation(v => this.Profile.IsVisible = false, 0d, 1d), 1u, 1u, Easing.Linear);

                this.ChangeEmail.Animate("HIDETAB6", new Animation(v => this.ChangeEmail.IsVisible = false, 0d, 1d), 1u, 1u, Easing.Linear);

                this.KYCDocument.Animate("HIDETAB7", new Animation(v => this.KYCDocument.IsVisible = false, 0d, 1d), 1u, 1u, Easing.Linear);

                // The pending-withdraw stack is hidden straight away, with no animation.
                this.StkPendingWithdrawReq.IsVisible = false;

                // Setting opacity to 0 makes the boxes invisible, but IsVisible is not changed on
                // them.
                this.DepositBox.Opacity = 0;
                this.WithdrawBox.Opacity = 0;
                this.KYCDocumentBox.Opacity = 0;
                this.AddBankBox.Opacity = 0;
                this.HistoryBox.Opacity = 0;
                this.DashboardBox.Opacity = 0;
            }
			catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-HideAllTabs " + ex.Message);
            }    
        }
		private  async Task WithdrawConfirmation_PopupClose(object sender, EventArgs e)
        {
            try
            {
                // Clearing the amount, password and message means the next withdraw attempt starts
                // empty; the message flag and loader are also turned off.
                vm.WithdrawAmount = "";
                vm.Password = "";
                vm.WithdrawMsg = "";
                vm.IsShowWithdrawMsg = false;
                vm.IsShowLoadrPage = false;
			}
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-WithdrawConfirmation_PopupClose " + ex.Message);
            }
        }
        private async Task WithdrawConfirmation_PopupConfirm(object sender, EventArgs e)
        {
            try
            {
                vm.IsShowLoadrPage = true;

                vm.IsShowLoadrPage = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-WithdrawConfirmation_PopupConfirm " + ex.Message);
            }
        }
    }
}

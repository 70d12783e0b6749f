/*
 * Shows one pending withdraw request in a popup and lets the player cancel it. The constructor
 * keeps the PendingWithdrawTrans and prints its reference, its amount with two decimals (150
 * becomes 150.00) and its bank, and the close image only removes the popup. The cancel button
 * sends the reference to CashierViewModel.CancelWithdrawRequest, shows the returned STATUS as a
 * toast, closes the popup and then raises RefreshWithdrawTab so the owner can reload.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using ZenraVel.Models.Cashier;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Cashier;
using ZenraVel.Views.ActionButton;

namespace ZenraVel.Views.Cashier
{
    // The player's pending withdraw request, with the button that cancels it (the amount goes back to the balance).
    public class CancelWithdrawRequest : PopupPage
    {
        /// <summary>
        /// Cleared in OnDisappearing, whichever way the popup closes.
        /// </summary>
        public bool IsPageOpen = false;
        public event Action RefreshWithdrawTab;
        CashierViewModel vm = new CashierViewModel();
        PendingWithdrawTrans ObjPendingWithdrawTrans;

        public CancelWithdrawRequest(PendingWithdrawTrans ObjPending)
        {
            ObjPendingWithdrawTrans = ObjPending;
            var BtnCancelRequest = new SubmitImage { StyleId = "BtnCancelRequest", RegularSource = "BtnBlank", LabelText = "Cancel Request" };
            BtnCancelRequest.Completed += OnBtnCancelRequest;
            var ImgClosePopup = new Image { StyleId = "ImgClosePopup", Source = AnimationCLS.Icon_PopupPageClose };
            var tap = new TapGestureRecognizer();
            tap.Tapped += async (sender, e) => await PopupNavigation.Instance.RemovePageAsync(this);
            ImgClosePopup.GestureRecognizers.Add(tap);
            Content = new StackLayout
            {
                BackgroundColor = Color.FromHex("#191919"),
                Children =
                {
                    ImgClosePopup,
                    new Label { TextColor = Color.White, Text = "Pending Withdraw Request" },
                    new Label { TextColor = Color.White, Text = "Reference : " + ObjPending.REFERENCE },
                    new Label { TextColor = Color.White, Text = "Amount : " + ObjPending.Amount.ToString("0.00") },
                    new Label { TextColor = Color.White, Text = "Bank : " + ObjPending.BankName },
                    BtnCancelRequest
                }
            };
        }

        async void OnBtnCancelRequest(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // If the call throws or returns null, the catch logs it: no toast shows, the popup
                // stays open and RefreshWithdrawTab is not raised.
                var obj = await vm.CancelWithdrawRequest(ObjPendingWithdrawTrans.REFERENCE);
                CustomToast.ShortMessage(obj.STATUS);
                // The popup is removed before RefreshWithdrawTab fires, so the owner reloads with
                // the popup already gone.
                await PopupNavigation.Instance.RemovePageAsync(this);
                RefreshWithdrawTab?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest OnBtnCancelRequest " + ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}

using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.CommanPages;

namespace ZenraVel.Views.GameTables
{
    // The sponsor logo's link and the table's bottom menu (slideUp), which a swipe up opens once the player is out of the hand.
    public partial class GameTable
    {
        PanGestureRecognizer TablePanGesture;

        // The logo opens the sponsor's page while the player keeps sponsor links on (general settings).
        void OnSponserLogoTapped()
        {
            try
            {
                if (SettingsImplementationChanges.IsEnableSponsorLink)
                    PopupNavigation.Instance.PushAsync(new ProfileWebView(ModCommon.BaseURL) { IsPageOpen = true });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable OnSponserLogoTapped " + ex.Message);
            }
        }

        async void ShowBottomMenuAnimation(bool IsShow)
        {
            try
            {
                slideUp.IsVisible = true;
                await slideUp.TranslateTo(0, IsShow ? 0 : Height, 250);
                slideUp.IsVisible = IsShow;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable ShowBottomMenuAnimation " + ex.Message);
            }
        }

        // Seated: the seat choice is over and the bottom menu goes.
        void ObjTableSettingPopup_OnButtonClickEvent(string ButtonType, double ButtonValue)
        {
            if (slideUp.IsVisible)
                ShowBottomMenuAnimation(false);
        }

        // Out of the hand the table takes a swipe: up opens the bottom menu, down closes it.
        void AddRemovePanGesture(bool IsAdd)
        {
            try
            {
                if (TablePanGesture == null)
                {
                    TablePanGesture = new PanGestureRecognizer();
                    TablePanGesture.PanUpdated += (sender, e) =>
                    {
                        if (e.StatusType == GestureStatus.Running && e.TotalY != 0)
                            ShowBottomMenuAnimation(e.TotalY < 0);
                    };
                }
                if (!IsAdd)
                    MainGridLayout.GestureRecognizers.Remove(TablePanGesture);
                else if (!MainGridLayout.GestureRecognizers.Contains(TablePanGesture))
                    MainGridLayout.GestureRecognizers.Add(TablePanGesture);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable AddRemovePanGesture " + ex.Message);
            }
        }
    }
}

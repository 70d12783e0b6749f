/*
 * Confirms the user's wish to see game table details: OK fetches details for the current table and
 * game, then either opens the detail popup or shows a connection alert and closes.
 */
using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using ZenraVel.Controller;
using ZenraVel.Droid;
using ZenraVel.Interface;
using ZenraVel.Droid.Views.CocossharpGameTable.Popup;
using Xamarin.Forms.Xaml;
using static ZenraVel.Constants.AppEnums;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTableInfoPopup : PopupPage
    {
        public GameTableInfoPopup()
        {
			InitializeComponent();
        }

		async void OnBtnClosePopup(object sender, EventArgs e)
		{
            await Navigation.PopPopupAsync(false);
        }

        async void OnBtnOkPopup(object sender, EventArgs e)
        {
            // The table ID comes from the latest StartGamePlay broadcast and the game ID is cast
            // to int; the returned result picks the branch below.
            var result = await App.TableInfoPopupVM.GetTableDetails(App.BroadcastMessage.StartGamePlay.TableID, (int)App.currentGameId);
            if (result == true)
            {
                // The detail popup is pushed on top without closing this one, so it remains
                // underneath.
                await Navigation.PushPopupAsync(new TableInfoViewPopup());
            } else if(result == false)
            {
                await App.AlertPopup.ShowAlert("Alert", "Unable to connect to server!", AlertButtonType.Ok);
                await Navigation.PopPopupAsync(false);
            }
        }
    }
}

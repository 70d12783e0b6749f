/*
 * Shows bounty details for one tournament in a popup page. The constructor turns the passed object
 * into a tournament id and binds a new view model. Each time the page appears, it fetches
 * registration status without blocking, copies the bounty fields onto the view model, and reveals
 * either the pool labels or the player labels. The close button and the touch handler pop the top
 * popup only when the popup stack is non-empty. Errors are written to the trace log and not
 * rethrown.
 */
using System;
using ZenraVel.Interfaces;
using ZenraVel.Localization;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Tournament;
using ZenraVel.Views.ActionButton;
using ZenraVel.Views.PopupLayout;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.GlobalTournaments
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BountyTournamentInfo : PopupPage
	{
		TournamentViewModel tvm;
		public bool IsPageOpen;

		TourRegData playerRegStatus = new TourRegData();
		public BountyTournamentInfo(object TempObj)
		{
			tvm = new TournamentViewModel(0);
			// Convert.ToInt32 gives 0 for a null object and throws on values it cannot convert.
			tvm.TourID = Convert.ToInt32(TempObj);
			BindingContext = tvm;
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
		   base.OnAppearing();
           try
           {
                // The call returns at its first await, so this catch only sees exceptions thrown
                // before that point.
                GetTourRegStatus(tvm.TourID);   
           }catch(Exception e)
           {
                ModCommon.TraceLog("Error BountyTournamentInfo-OnAppearing " + e.Message.ToString());
           }
		}

		public async void GetTourRegStatus(long TourID)
		{
		    try
            {
                playerRegStatus = await tvm.GetTournamentRegStatus(TourID);
                tvm.BountyType = playerRegStatus.BountyType;
                tvm.BountyFees = playerRegStatus.BountyFee;
                tvm.BountyPool = playerRegStatus.BountyPool;
                tvm.BountyDesc = playerRegStatus.BountyDesc;
                tvm.BountyPlayer = playerRegStatus.BountyPlayer;
                // Only these two exact, case-sensitive values show the pool labels. Any other
                // value, including null or "Knockout", shows the player labels.
                if (tvm.BountyType == "KNOCKOUT" || tvm.BountyType == "PROGRESSIVE")
                { 
                    LblBountyPool.IsVisible = true;
				    LblBountyPoolTxt.IsVisible = true;
                }
                else
                {
                    LblBountyPlayer.IsVisible = true;
				    LblBountyPlayerTxt.IsVisible = true;
                }
            }catch(Exception e)
            {
                ModCommon.TraceLog("Error BountyTournamentInfo-GetTourRegStatus " + e.Message.ToString());
            }
		}

		void OnBtnClosePopup(object sender, EventArgs args)
		{     
			// Checking the count first avoids popping when no popup is on the stack. The pop is
			// not awaited.
			if(PopupNavigation.Instance.PopupStack.Count > 0)
			{
				PopupNavigation.Instance.PopAsync(true);   
			} 
		}

		private void Handle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
		{
            try
            {
                 if(PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);   
                } 
            }catch(Exception e)
            {
                ModCommon.TraceLog("Error Language BountyTournamentInfo-Handle_TouchCompleted " + e.Message.ToString());
            }    
        }

		protected override bool OnBackButtonPressed()
		{
			// Returning false leaves the back press to the default handling.
			return false;
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			IsPageOpen = false;
		}
	}
}

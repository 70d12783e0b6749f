/*
 * Shows a popup with the feedback type and message read from a dynamic object, bound through its
 * own ProfilePageViewModel; the close button pops the top popup and logs any error.
 */
using System;
using ZenraVel.ViewModels.Profile;
using ZenraVel.UtilityClasses;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenraVel.ViewModels;

namespace ZenraVel.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailedFeedbackMessage : Rg.Plugins.Popup.Pages.PopupPage
    {
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public DetailedFeedbackMessage(dynamic obj)
        {
            this.BindingContext = vm;
            InitializeComponent();
            // Members are resolved at runtime, so an object without FeedbackTypeDetail or Message
            // throws here.
            vm.FeedbackType = obj.FeedbackTypeDetail;
            vm.FeedbackMessage = obj.Message;
        }

        void OnBtnClosePopup(System.Object sender, System.EventArgs args)
        {
            try
            {

                // Popping only when the stack is non-empty avoids popping with nothing open.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }

            }
            catch (Exception ex)
            {

                ModCommon.TraceLog("Error Tournament-OnBtnClosePopup " + ex.Message);
            }

        }
        protected override bool OnBackButtonPressed()
        {

            // Returning false leaves the back press unhandled by this page.
            return false;
        }
    }
}

/*
 * Shows a popup that loads feedback records through a shared view model and lists them; tapping a
 * record opens a detail popup, and the close button pops the top popup.
 */
using ZenraVel.Models;
using ZenraVel.ViewModels.Profile;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackRecordList : Rg.Plugins.Popup.Pages.PopupPage
    {
        FeedBackData _FeedBackData;

        ProfilePageViewModel vm = new ProfilePageViewModel();
        bool IsClicked;
        public FeedbackRecordList()
        {
            // The binding context is set before InitializeComponent, so XAML bindings resolve
            // against the view model from the start.
            this.BindingContext = vm;
            InitializeComponent();
            // Not awaited, so the constructor returns before the list is filled.
            GetFeedBackList();
        }

        public async void GetFeedBackList()
        {
            try
            {
                _FeedBackData = await vm.BindFeedBackList();

                // A null result leaves ItemsSource unset, so the list stays empty.
                if(_FeedBackData != null)
                {
                    FeedBackListView.ItemsSource = _FeedBackData.ObjFeedBackList;
                }
               
            }
            catch(Exception e)
            {

            }
        }

        void OnItemTapFeedBack(object sender, ItemTappedEventArgs g)
        {
            try
            {
                if (g.Item == null)
                    return;
                else
                    OnFeedbackTap(g.Item);
            }
            catch (Exception)
            {

            }
        }

        public async void OnFeedbackTap(object TempObj)
        {
            try
            {
                // IsClicked blocks a second detail popup from being pushed while this push is
                // still awaited.
                if (!IsClicked)
                {
                    IsClicked = true;
                    await PopupNavigation.Instance.PushAsync(new DetailedFeedbackMessage(TempObj), true);
                    IsClicked = false;
                }
            }
            catch (Exception)
            {

            }
        }

        void OnBtnClosePopup(System.Object sender, System.EventArgs args)
        {
            try
            {
                // The pop runs only when a popup is on the stack.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Returning false leaves the back press unhandled by this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}

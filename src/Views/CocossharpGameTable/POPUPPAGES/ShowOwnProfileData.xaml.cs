/*
 * Shows the player's own profile popup: the name and id, plus a scrollable grid of the player's
 * own emoji sprites. Tapping an emoji sends a command to the host and then closes the popup. On
 * each appearance it copies PlayerName and PlayerID into the view model, refills and rewinds the
 * emoji list, and starts a background profile fetch for App.objMainUserViewModel.UserId. The host
 * sets PlayerName, PlayerID and objEmoji before showing the page, and listens through PopupCommand
 * and PopupClose.
 */
using DLToolkit.Forms.Controls;
using ZenraVel.Controls.Screens;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.GameTables;
using ZenraVel.ViewModels.Lobby;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOwnProfileData : PopupPage, IDisposable
    {
        /// <summary>
        /// This view model is the page's BindingContext, so the labels update through its
        /// lblUserName and lblUserId properties.
        /// </summary>
        GameTablePopupViewModel vm = new GameTablePopupViewModel();
        public dynamic objEmoji;
        public dynamic PlayerName;
        public dynamic PlayerID;
        public object EmojiLeft;
        public object TimeBankLeft;
        /// <summary>
        /// This class only ever clears this flag, in OnDisappearing.
        /// </summary>
        public bool IsPageOpen = false;
        ProfileDataOnTable ObjProfileData = null;
        SetPlayerAvatarPopup ObjSetPlayerAvatarPopup = null;
        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        public ShowOwnProfileData()
        {
            try
            {
                // The BindingContext is assigned before InitializeComponent, so the XAML bindings
                // resolve against vm as soon as they load.
                BindingContext = vm;
                InitializeComponent();
                // One avatar popup is created per page and reused on every profile tap, so its
                // IsPageOpen flag carries over between pushes.
                ObjSetPlayerAvatarPopup = new SetPlayerAvatarPopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup ShowOwnEmojiPopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        public async void GetProfileData()
        {
            try
            {
                 // The method is async void, so OnAppearing does not wait for it. ObjProfileData
                 // is filled only after the call completes, and any exception is caught here and
                 // dropped.
                 ObjProfileData = await vm.GetProfileDataOnTable(App.objMainUserViewModel.UserId);
            }
            catch(System.Exception e)
            {

            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                GetUserProfile();
                // ToList copies the shared sprite collection at this moment, so later changes to
                // it do not reach the list.
                OwnEmojiItemList.FlowItemsSource = AnimationCLS.objOwnEmojiSpriteBtn.ToList();
                // Each time the page appears, the list jumps to the first item without animation.
                OwnEmojiItemList.FlowScrollTo(0, ScrollToPosition.Start, false);
                GetProfileData();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup OnAppearing " + ex.Message.ToString() + ex.StackTrace);
            }

        }
        public async void GetUserProfile()
        {
            try
            {
                vm.lblUserName = PlayerName;
                vm.lblUserId = PlayerID;
            }
            catch (Exception e)
            {

            }
        }
        private void Handle_EmojiItemTapped(System.Object sender, ItemTappedEventArgs e)
        {
            try
            {
                dynamic emojiItem = e.Item;
                PopupCommandDelegate popupCommand = this.PopupCommand;
                if (popupCommand != null)
                {
                    // The command array holds "EMOJI", objEmoji as text, the tapped item's Key,
                    // and the marker "ISOWNEMOJI". Convert.ToString turns a null objEmoji into an
                    // empty string.
                    popupCommand(new string[]
            {
            "EMOJI",
            Convert.ToString(objEmoji),
            Convert.ToString(emojiItem.Key),
            "ISOWNEMOJI"
            });
                }
                PopupCloseDelegate popupClose = this.PopupClose;
                if (popupClose != null)
                {
                    popupClose();
                }
                // The stack count is checked first, so PopAsync is never called when no popup is
                // showing.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup Handle_EmojiItemTapped " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        void OnProfileClick(object sender, EventArgs args)
        {
            try
            {
                // Play-money users never get the avatar popup. The IsPageOpen check stops repeated
                // taps from pushing the same instance twice.
                if (ModCommon.IsPlayMoneyUser == false && ObjSetPlayerAvatarPopup.IsPageOpen == false)
                {
                    ObjSetPlayerAvatarPopup.IsPageOpen = true;
                    PopupNavigation.Instance.PushAsync(ObjSetPlayerAvatarPopup);
                }
            }
            catch(Exception ex)
            {

            }
        }
        void OnBtnClosePopup(object sender, System.EventArgs args)
        {
            try
            {
                PopupClose?.Invoke();

                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled by this page.
            return false;
        }
        #region IDisposable Support
        private bool disposed = false; // To detect redundant calls
        /// <summary>
        /// The finalizer goes through the public Dispose, so Dispose(true) runs on this path as
        /// well.
        /// </summary>
        ~ShowOwnProfileData()
        {
            Dispose();
        }
        /// <summary>
        /// This wraps IntPtr.Zero with ownsHandle set to true, and it is the only object
        /// Dispose(bool) releases.
        /// </summary>
        readonly SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag turns every call after the first into a no-op.
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }

        #endregion
    }
}

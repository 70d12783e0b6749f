/*
 * Shows a popup that asks the player to confirm a fold. Confirming raises PopupCommand with a
 * "FOLD" command and then closes the popup. Cancelling or closing only closes it. Each handler
 * logs exceptions through ModCommon.TraceLog instead of throwing them. A dispose pattern releases
 * an owned handle once.
 */
using System;
using System.Runtime.InteropServices;
using ZenraVel.ClientModal;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.CocossharpGameTable.POPUPPAGES;
using Microsoft.Win32.SafeHandles;
using Rg.Plugins.Popup.Services;
using TouchEffect;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#pragma warning disable IDE0060, CS0169, CS0414
#pragma warning disable IDE0060 // Remove unused parameter
#pragma warning disable CS0169 // The field is never used
#pragma warning disable CS0414 // The field is assigned but its value is never used

namespace ZenraVel.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FoldCheckPopup :Rg.Plugins.Popup.Pages.PopupPage
    {
        #region Delegate Events
        /// <summary>
        /// Listeners get the command as a string array, so one signature can carry several command
        /// words.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;
        #endregion
        #region Properties
        //****** Binding Data objs
        public Object ObjFormdata;
        private bool disposed;
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);
        #endregion
        #region Constructor
        public FoldCheckPopup()
        {
            try
            {
                // A failure here is logged and swallowed, so the page can still be created without
                // its XAML content.
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup InitializeComponent" + ex.Message.ToString());
            }
        }
        #endregion

        #region  Page appecaring disappearing
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup OnAppearing" + ex.Message.ToString());
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup OnDisappearing " + ex.Message.ToString());
            }
        }
        #endregion

        #region Button click events
        private void OnBtnConfirmPopup(TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The command is raised before the popup closes. If nobody subscribed, the
                // null-conditional call skips it and the popup only closes.
                PopupCommand?.Invoke(new string[] { "FOLD" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup OnBtnFoldPopup" + ex.Message.ToString());
            }
        }

        private void OnBtnCancelPopup(TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup OnBtnCheckPopup" + ex.Message.ToString());
            }
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup-OnBtnClosePopup " + ex.Message.ToString());
            }
        }
        #endregion

        #region Popup Button methods

        private void ClosePopup()
        {
            // This count check stops PopAsync from running on an empty popup stack. It pops
            // whichever popup is on top.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // The returned task is not awaited, so this method returns before the close
                // finishes.
                PopupNavigation.Instance.PopAsync();
            }
        }
        #endregion

        #region Dispose
        ~FoldCheckPopup()
        {
            Dispose();
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second call a no-op, so the handle is released at most once.
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                // The managed handle is released only on the explicit disposing path.
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion
    }
}

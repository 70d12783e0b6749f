/*
 * Asks the player to confirm leaving the table, with wording chosen by IsInGame, which the caller
 * should set before the popup appears because OnAppearing reads it then. The exit handler raises
 * PopupCommand with the single command "EXITTABLE", then PopupClose, then pops the top popup. The
 * cancel and close handlers raise only PopupClose and pop. Disposal releases a SafeFileHandle
 * created over IntPtr.Zero, and a flag makes repeat calls do nothing.
 */
using ZenraVel.UtilityClasses;
using Rg.Plugins.Popup.Services;
using System;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableExitPopup : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        /// <summary>
        /// Cleared when the popup disappears; this class never sets it to true.
        /// </summary>
        public bool IsPageOpen = false;
        public bool IsInGame = false;
        private bool disposed;
        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);

        public TableExitPopup()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The message is picked again each time the popup appears, so changing IsInGame
            // between showings updates the text.
            if (!IsInGame)
            {
                TableExitMessage.Text = "Are you sure want to leave the table.";
            }
            else
            {
                TableExitMessage.Text = "You are in the middle of a hand.\n Are you sure want to leave the table.";
            }
        }
        private void OnBtnExit(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Sent before PopupClose, so subscribers receive the exit command first.
                PopupCommand?.Invoke(new string[] { "EXITTABLE" });
                PopupClose?.Invoke();
                // Pops only when some popup is on the stack; PopAsync removes the topmost popup,
                // which need not be this page.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableExitPopup OnBtnExit " + ex.Message + ex.StackTrace);
            }
        }

        private void OnBtnCancel(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableExitPopup OnBtnCancel " + ex.Message + ex.StackTrace);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableExitPopup OnBtnClosePopup " + ex.Message + ex.StackTrace);
            }
        }
        #region Disable Backbutton
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the back press as not handled by this page.
            return false;
        }
        #endregion
        #region Dispose Code
        ~TableExitPopup()
        {
            Dispose();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // Second and later calls return here, so the handle is disposed at most once.
            if (disposed)
                return;
            // When disposing is false, nothing is released, but the flag is still set.
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion
    }
}

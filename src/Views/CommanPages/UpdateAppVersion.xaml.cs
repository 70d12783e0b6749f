/*
 * Shows a popup that holds up the app when a newer version exists or the service is in
 * maintenance, and offers update, maintenance-exit and cancel buttons. The constructor reads the
 * mode string and the platform to choose the message, image and progress controls. On Android the
 * update handler opens the download link, logs out, unsubscribes messages, closes the app and the
 * socket; on iOS it only opens the store link. The maintenance handler runs the logout and close
 * steps without a link. The progress and download-finished handlers update the bar and label and
 * re-enable the update image through ShowActivityIndicator.
 */
using System;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TouchEffect.EventArgs;

namespace ZenraVel.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppVersion : PopupPage
    {
        /// <summary>
        /// Obtained only off iOS, so it stays null on iOS.
        /// </summary>
        IDownloader downloader;
        bool IsDownloadComplete = false;
        int Percentage = 0;
        /// <summary>
        /// CallFrom is matched against "UPDATE" and "MAINTANANCE"; any other value leaves the
        /// controls as the XAML defines them.
        /// </summary>
        public UpdateAppVersion(string CallFrom)
        {
            if (Device.RuntimePlatform != "iOS")
            {
                downloader = DependencyService.Get<IDownloader>();
                FromCall = CallFrom;
            } 

            // The named controls exist only after this call, so every control access must come
            // after it.
            InitializeComponent();

            if (CallFrom == "UPDATE")
            {
                if (Device.RuntimePlatform != "iOS")
                {
                    lblMessage.Text = "ZenraVel has a new version,Please update it!";
                    ImgUpdate.IsVisible = true;
                    DownloadProgressBar.IsVisible = true;
                    lblPercentage.IsVisible = true;
                }
                else
                {
                    // On iOS the update image appears only when IsIOSApproved is set, and the
                    // progress bar and percentage label stay hidden.
                    if (ModCommon.IsIOSApproved)
                    {
                        lblMessage.Text = "ZenraVel has a new version,Please update it!";
                        ImgUpdate.IsVisible = true;
                    }
                }
            }
            else if (CallFrom == "MAINTANANCE")
            {
                lblMessage.Text = "ZenraVel is under maintanance!";
                ImgMaintanance.IsVisible = true;
            }

        }

        private string FromCall = "";
        //Update App
        private async void OnBtnUpdatePopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {

                // With true this changes nothing; the next line disables the image so repeat taps
                // do nothing until ShowActivityIndicator(false) re-enables it.
                ShowActivityIndicator(true);

                ImgUpdate.IsEnabled = false;

                if (Device.RuntimePlatform == Device.Android)
                {
                    // Appends a fixed file name to UpdateURL; a malformed base throws here and is
                    // caught by the outer handler, so no link opens.
                    Uri uri = new Uri(ModCommon.UpdateURL+"/Lorromex.apk");
                    openURL(uri.ToString());
                    // A logout failure is only logged, so the app still goes on to close.
                    try
                    {
                        await App.objMainUserViewModel.SendLogout();
                        ModCommon.UnsubscribeMessage();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog(string.Format("ERROR UpdateAppVersion OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                    }

                    // The close request is posted to the main thread; if no ICloseApplication is
                    // registered, the app stays open.
                    Device.BeginInvokeOnMainThread(new Action(() =>
                    {
                        var Closer = DependencyService.Get<ICloseApplication>();
                        if (Closer != null)
                        {
                            Closer.closeApplication();
                        }
                    }));

                    App.objMainUserViewModel.CloseSocketConnection();
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    // iOS only opens the link; the session and socket stay open.
                    Uri uri = new Uri(ModCommon.IOSDownloadLink);
                    openURL(uri.ToString());
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnUpdatePopup" + ex.Message.ToString());
            }
        }

        //Maintanance App
        async void OnBtnMaintanance(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                try
                {
                    // Same shutdown order as the Android update path: logout and unsubscribe, then
                    // close the app, then close the socket.
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog(string.Format("ERROR UpdateAppVersion OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }

                Device.BeginInvokeOnMainThread(new Action(() =>
                {
                    var Closer = DependencyService.Get<ICloseApplication>();
                    if (Closer != null)
                    {
                        Closer.closeApplication();
                    }
                }));

                App.objMainUserViewModel.CloseSocketConnection();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnUpdatePopup" + ex.Message.ToString());
            }
        }

       //Cancle button
        private void OnBtnCanclePopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The count check keeps this from popping when no popup is on the stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnCanclePopup" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Any failure to open the link is swallowed, so the caller cannot tell it failed.
        /// </summary>
        void openURL(string url)
        {
            try
            {
                Device.OpenUri(new Uri(url));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the popup stays on screen.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Both outcomes re-enable the update image, so the user can tap again whether or not the
        /// file was saved.
        /// </summary>
        void OnFileDownloaded(object sender, DownloadEventArgs e)
        {
            if (e.FileSaved)
            {
                ShowActivityIndicator(false);
            }
            else
            {
                ShowActivityIndicator(false);
            }
        }

        void OnProgressValueChanged(object sender, ProgressEventArgs e)
        {
            try
            {

                DownloadProgressBar.Progress = e.ProgressP;
                // For example, a ProgressP of 0.456 gives 45.6, which Convert.ToInt32 rounds to
                // 46, shown as "46 %"; 1.02 gives 102, clamped below to 100.
                Percentage = Convert.ToInt32(e.ProgressP * 100);
                if (Percentage >= 100)
                {
                    ImgUpdate.IsVisible = false;
                    IsDownloadComplete = true;
                    Percentage = 100;
                }
                lblPercentage.Text = Percentage.ToString() + " %";
               
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only false acts, re-enabling the update image; true leaves it as it is.
        /// </summary>
        public void ShowActivityIndicator(bool IsShow)
        {
            try
            {
                if (!IsShow)
                {
                    ImgUpdate.IsEnabled = true;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

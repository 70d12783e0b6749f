/*
 * Base for popup forms that post one request to the server. A subclass constructor adds its fields
 * with AddEntry and then calls AddButtons, since each call appends to the same vertical form in
 * order. Save asks the subclass for Request() and posts it as JSON to BaseURL + "/api/" + Method,
 * then shows the answer's Message. On ResultFlag 1 it runs Saved and removes this popup.
 */
using System;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using ZenraVel.LanguageHelpers;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.ActionButton;

namespace ZenraVel.Views.Profile
{
    // A settings form in a popup (change password, bind e-mail): Save posts Request() to the server's Method and shows its answer.
    public abstract class SettingFormPopup : PopupPage
    {
        public bool IsPageOpen = false;
        readonly string Method;
        readonly StackLayout Form = new StackLayout { Padding = new Thickness(20), Spacing = 10, BackgroundColor = Color.FromHex("#191919"), VerticalOptions = LayoutOptions.Center };
        /// <summary>
        /// Set by a subclass to act on a successful save; it runs before the popup is removed.
        /// </summary>
        protected Action Saved;

        protected SettingFormPopup(string titleKey, string method)
        {
            Method = method;
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);
            Form.Children.Add(new Label { Text = titleKey.Translate(), FontSize = 20, TextColor = Color.White, HorizontalOptions = LayoutOptions.Center });
            Content = Form;
        }

        protected Entry AddEntry(string key, bool isPassword)
        {
            // StyleId keeps the untranslated key on the entry, and the returned entry lets the
            // subclass read the field in Request().
            var entry = new Entry { StyleId = key, Placeholder = key.Translate(), IsPassword = isPassword, TextColor = Color.White };
            Form.Children.Add(entry);
            return entry;
        }

        protected void AddButtons()
        {
            var back = new SubmitImage { RegularSource = "BtnBlank", LabelText = "LblBack".Translate(), WidthRequest = 164, HeightRequest = 40 };
            var save = new SubmitImage { StyleId = "lblSaveButton", RegularSource = "BtnBlank", LabelText = "lblSaveButton".Translate(), WidthRequest = 164, HeightRequest = 40 };
            // Back pops whatever popup is on top, while a successful save removes this page by
            // reference.
            back.Completed += (s, e) => PopupNavigation.Instance.PopAsync();
            save.Completed += OnSave;
            Form.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Children = { back, save } });
        }

        // The request to post, or null when a field is wrong (a toast tells which).
        protected abstract object Request();

        async void OnSave(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                var request = Request();
                if (request == null)
                    return;
                // The Save control is disabled while the request is in flight. The finally block
                // re-enables it on every exit, including the early return on a null Request().
                sender.IsEnabled = false;
                JObject answer = ModCommon.DeserializeObject<JObject>(await ModCommon.PostWithJson(ModCommon.BaseURL + "/api/" + Method, request));
                CustomToast.ShortMessage((string)answer["Message"]);
                // A missing or non-numeric ResultFlag makes this cast throw, so the catch logs it
                // and shows ServerError. Any other flag keeps the form open with the server's
                // Message shown.
                if ((int)answer["ResultFlag"] == 1)
                {
                    Saved?.Invoke();
                    await PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error " + Method + " OnSave " + ex.Message);
                CustomToast.ShortMessage(ModCommon.ServerError);
            }
            finally
            {
                sender.IsEnabled = true;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}

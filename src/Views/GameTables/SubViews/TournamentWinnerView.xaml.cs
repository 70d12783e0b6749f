/*
 * Shows a popup that tells the signed-in user how they finished a tournament, and lets them close
 * it. AddMessage builds the coloured message text on the UI thread. It takes one of two endings
 * depending on whether anything was won. The close touch handler calls ClosePopup, which hides the
 * view, and every step logs exceptions instead of throwing.
 */
using System;
using ZenraVel.UtilityClasses;
using Plugin.SimpleAudioPlayer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TouchEffect;
using TouchEffect.EventArgs;

namespace ZenraVel.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentWinnerView : ContentView
    {
        public TournamentWinnerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MyRank is shown exactly as passed, so the caller supplies its formatting. Labels change
        /// only when the queued action runs, not before this returns.
        /// </summary>
        public void AddMessage(string Tourname, double WinningAmount, string MyRank)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The greeting uses the current user's email from the app-wide view model.
                    lblMessageHeader.Text = "Dear " + App.objMainUserViewModel.UserEmail + ",";
                    FormattedString formattedString = new FormattedString();
                    formattedString.Spans.Add(new Span { Text = "Thank you for playing the ", TextColor = Color.White, FontSize = 16 });
                    formattedString.Spans.Add(new Span { Text = Tourname, TextColor = Color.FromHex("#289FF2"), FontSize = 16 });
                    formattedString.Spans.Add(new Span { Text = " Tournament.\n\nYou placed ", TextColor = Color.White, FontSize = 16 });
                    formattedString.Spans.Add(new Span { Text = MyRank, TextColor = Color.FromHex("#289FF2"), FontSize = 16 });
                    // Zero or negative amounts both take the "better luck" ending.
                    if(WinningAmount>0)
                    {
                        formattedString.Spans.Add(new Span { Text = " in the tournament and won ", TextColor = Color.White, FontSize = 16 });
                        // Default double formatting under the current culture, so 250.5 shows as
                        // "250.5" with no currency sign or fixed decimals.
                        formattedString.Spans.Add(new Span { Text = WinningAmount.ToString(), TextColor = Color.FromHex("#289FF2"), FontSize = 16 });
                        formattedString.Spans.Add(new Span { Text = " which has been deposited in your account.", TextColor = Color.White, FontSize = 16 });
                    }
                    else
                    {
                        formattedString.Spans.Add(new Span { Text = " in the tournament.\n\nWe wish you better luck next time.", TextColor = Color.White, FontSize = 16 });
                    }
                    lblMessage.FormattedText = formattedString;
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error TournamentWinnerView-AddMessage " + ex.Message);
                }
            });
        }

        /// <summary>
        /// Completion of a touch on the close button; it only delegates to ClosePopup.
        /// </summary>
        void OnBtnClosePopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error TournamentWinnerView-OnBtnClosePopup " + ex.Message);
            }
        }

        public void ClosePopup()
        {
            try
            {
                // A one-millisecond animation whose callback sets IsVisible to false; the view
                // stays alive and can be shown again.
                this.Animate("HIDETOURNEYWINNERVIEW", new Animation((v) => { base.IsVisible = false; }), 1, 1, Easing.Linear);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentWinnerView-ClosePopup " + ex.Message);
            }
        }
    }
}

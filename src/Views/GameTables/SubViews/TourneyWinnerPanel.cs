/*
 * Builds a fixed-size tournament result panel: a background image across every row, a rank icon in
 * the top row and a formatted message label in the bottom row. The icon's source is bound to the
 * panel's own WinnerImageSource property, so setting that property swaps the picture. AddMessage
 * must run after AddPanel, which the constructor calls, because it writes into the label created
 * there. AddMessage works on the main thread: it picks the icon, builds the message and, for any
 * rank but "1", schedules HideWinnerControl after ten seconds.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Views.GameTables.SubViews
{
    /// <summary>
    /// Plain holder of four string properties for one player row, with no conversion or checking.
    /// </summary>
    public class DealDataClass
    {
        public string PlayerSrNo { get; set; }
        public string PlayerName { get; set; }
        public string PlayerPayout { get; set; }
        public string PlayerColor { get; set; }
    }

    public class TourneyWinnerPanel : Grid, IDisposable
    {
        Image WinIcon;
        Label lblMessage;

        /// <summary>
        /// WinIcon binds to this property by the literal name "WinnerImageSource", so the
        /// registered name and that binding path must match.
        /// </summary>
        public static readonly BindableProperty WinnerImageSourceProperty =
         BindableProperty.Create("WinnerImageSource", typeof(string), typeof(TourneyWinnerPanel), "TourneyWinnerDefault.png", BindingMode.TwoWay);

        public string WinnerImageSource
        {
            get { return (string)GetValue(WinnerImageSourceProperty); }
            set { SetValue(WinnerImageSourceProperty, value); }
        }

        public TourneyWinnerPanel()
        {
            // Pointing BindingContext at the panel itself lets WinIcon's "WinnerImageSource" path
            // resolve against this object's property.
            BindingContext = this;

            AddPanel();
            HeightRequest = 300;
            WidthRequest = 280;
        }

        public void AddPanel()
        {
            // Star heights split the panel 38:2:60, so with the requested 300 height the icon row
            // gets about 114 and the message row about 180.
            RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(38, GridUnitType.Star) });
            RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            RowDefinitions.Insert(2, new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            // Added first so the icon and label drawn later sit on top of it.
            Image bgImage = new Image { Source = "TourneyWinnerBG.png" };
            Grid.SetRow(bgImage, 0);
            Grid.SetRowSpan(bgImage, 3);
            Grid.SetColumn(bgImage, 0);
            Children.Add(bgImage);

            WinIcon = new Image() { Source = "TourneyWinnerDefault.png", Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            WinIcon.SetBinding(Image.SourceProperty, "WinnerImageSource");
            Grid.SetRow(WinIcon, 0);
            Grid.SetColumn(WinIcon, 0);
            Children.Add(WinIcon);

            lblMessage = new Label {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, -5, 10, 0)
            };
            Grid.SetRow(lblMessage, 2);
            Grid.SetColumn(lblMessage, 0);
            Children.Add(lblMessage);
        }

        public void AddMessage(string Tourname, string WinningAmount, string MyRank)
        {
            // Every UI change is marshaled to the main thread, so callers may invoke this from any
            // thread.
            Device.BeginInvokeOnMainThread(() => {


                try
                {
                    // Reset first so an icon from an earlier message does not stay when this call
                    // has no prize or a rank outside 1 to 3.
                    WinnerImageSource = "TourneyWinnerDefault.png";
                    // Only the exact text "0" means no prize; for example "0.00" takes the prize
                    // branch.
                    if (WinningAmount != "0")
                    {
                        if (MyRank == "1")
                        {
                            WinnerImageSource = "TourneyWinner1.png";
                        }
                        else if (MyRank == "2")
                        {
                            WinnerImageSource = "TourneyWinner2.png";
                        }
                        else if (MyRank == "3")
                        {
                            WinnerImageSource = "TourneyWinner3.png";
                        }
                    }

                    var DealerDataMessage = new FormattedString();
                    // The greeting uses the current user's email from the shared App view model.
                    DealerDataMessage.Spans.Add(new Span { Text = "Dear " + App.objMainUserViewModel.UserEmail + "\n\n", TextColor = Color.FromHex("#FFD00A"), FontSize = 12 });

                    DealerDataMessage.Spans.Add(new Span { Text = "Thank you for playing the ", TextColor = Color.White, FontSize = 11 });
                    DealerDataMessage.Spans.Add(new Span { Text = Tourname, TextColor = Color.FromHex("#289FF2"), FontSize = 11 });
                    DealerDataMessage.Spans.Add(new Span { Text = " Tournament.\n\nYou placed ", TextColor = Color.White, FontSize = 11 });
                    DealerDataMessage.Spans.Add(new Span { Text = MyRank, TextColor = Color.FromHex("#289FF2"), FontSize = 11 });
                    
                    // The same "0" test chooses between the deposited-prize wording and the
                    // better-luck wording.
                    if(WinningAmount != "0")
                    {
                        DealerDataMessage.Spans.Add(new Span { Text = " in the tournament and won ", TextColor = Color.White, FontSize = 11 });
                        DealerDataMessage.Spans.Add(new Span { Text = WinningAmount.ToString(), TextColor = Color.FromHex("#289FF2"), FontSize = 11 });
                        DealerDataMessage.Spans.Add(new Span { Text = " which has been deposited in your account.", TextColor = Color.White, FontSize = 11 });
                    }
                    else
                    {
                        DealerDataMessage.Spans.Add(new Span { Text = " in the tournament.\nWe wish you better luck next time.", TextColor = Color.White, FontSize = 11 });
                    }


                    // Assigning replaces any message shown before.
                    lblMessage.FormattedText = DealerDataMessage;
                    
                    // A first-place panel stays open; any other rank hides after 10 * 1000 ms,
                    // which is ten seconds.
                    if(MyRank != "1")
                    {
                        Task.Delay(10 * 1000).ContinueWith(t => {
                            HideWinnerControl();
                        });
                    }                   
                }
                catch (Exception ex)
                {
                    // Failures are only logged, and whatever icon or text was set before the error
                    // stays.
                    ModCommon.TraceLog("Error TournamentWinnerView-AddMessage " + ex.Message.ToString());
                }
            });

        }

        public void HideWinnerControl()
        {
            try
            {
                // The animation runs for 1 ms at rate 1, and its callback ignores the value and
                // just sets IsVisible to false, so the panel hides at once.
                this.Animate("HIDEWINNERPANEL", new Animation((v) =>
                {
                    this.IsVisible = false;

                }, 0, 1), 1, 1, Easing.Linear);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HideWinnerControl " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        ~TourneyWinnerPanel()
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
            // The flag turns repeated calls into no-ops.
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
        private bool disposed = false;

        private System.Runtime.InteropServices.SafeHandle handle
            = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);
    }
}

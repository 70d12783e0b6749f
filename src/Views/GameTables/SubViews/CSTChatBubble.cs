/*
 * Draws a chat speech bubble as a two-row Grid fixed at 180 wide: a rounded grey frame holding the
 * message label, with a tail image in the narrow row beneath it. The control is its own binding
 * context, so the label shows whatever PlayerChatText holds. Disposal follows the same
 * flag-guarded pattern as the bet-bar button.
 */
using ZenraVel.Views.GameTables.SubViews;
using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;

using Xamarin.Forms;

namespace ZenraVel.Views.GameTables.SubViews
{
    public class CSTChatBubble : Grid, IDisposable
    {

        #region Player Chat Bubble

        Frame frmChatMsg;
        Label lblChatMsg;
        Image ChatIcon;
        public static readonly BindableProperty PlayerChatTextProperty = BindableProperty.Create(propertyName: "PlayerChatText",
                                                              returnType: typeof(string),
                                                              declaringType: typeof(CSTChatBubble),
                                                              defaultValue: "",
                                                              defaultBindingMode: BindingMode.TwoWay);
        public string PlayerChatText
        {
            get { return (string)GetValue(PlayerChatTextProperty); }
            set { SetValue(PlayerChatTextProperty, value); }
        }

        #endregion Player Chat Bubble

        bool disposed = false;
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);

        public CSTChatBubble()
        {
            // Set before AddControl, so the label's PlayerChatText binding resolves as soon as it
            // is created.
            BindingContext = this;
            AddControl();
            RowSpacing = 0;
            ColumnSpacing = 0;
            Padding = 0;
            // With zero padding and spacing, the content of both rows gets the full 180 width.
            this.WidthRequest = 180;
        }
        /// <summary>
        /// Row 0 (55) holds the message frame and row 1 (15) the tail, making the bubble 70 tall.
        /// The columns split 10*:90*, that is 18 and 162 of the 180, but both children span both
        /// columns and so use the full width.
        /// </summary>
        public void AddControl()
        {
            //Rows
            RowDefinitions.Insert(0, new RowDefinition
            {
                Height = new GridLength(55, GridUnitType.Absolute)
            });

            RowDefinitions.Insert(1, new RowDefinition
            {
                Height = new GridLength(15, GridUnitType.Absolute)
            });

            //Columns
            ColumnDefinitions.Insert(0, new ColumnDefinition
            {
                Width = new GridLength(10, GridUnitType.Star)
            });

            ColumnDefinitions.Insert(1, new ColumnDefinition
            {
                Width = new GridLength(90, GridUnitType.Star)
            });

            // The -1 bottom margin lets this bottom-aligned frame reach one unit into the tail
            // row, so bubble and tail touch; EndAndExpand keeps short messages against the right
            // edge.
            frmChatMsg = new Frame
            {
                Margin = new Thickness(0, 1, 0, -1),
                HasShadow = false,
                Padding = 5,
                BackgroundColor = Color.FromHex("#e6e6e6"),                
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.End,
                CornerRadius = 4
            };

            lblChatMsg = new Label
            {
                FontSize = 11,
                TextColor = Color.FromHex("#010202"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            lblChatMsg.SetBinding(Label.TextProperty, new Binding("PlayerChatText", BindingMode.Default));
            frmChatMsg.Content = lblChatMsg;


            Grid.SetRow(frmChatMsg, 0);
            Grid.SetColumn(frmChatMsg, 0);
            Grid.SetColumnSpan(frmChatMsg, 2);
            Children.Add(frmChatMsg);

            // The tail sits at the top of row 1 against the right edge; margins of -5 left and 5
            // right shift it 5 units in from that edge, under the frame's right end.
            ChatIcon = new Image
            {
                Source = "callout_tail.png",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(-5, 0, 5, 5)
            };

            Grid.SetRow(ChatIcon, 1);
            Grid.SetColumn(ChatIcon, 0);
            Grid.SetColumnSpan(ChatIcon, 2);
            Children.Add(ChatIcon);



        }

        ~CSTChatBubble()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The same guard as in the button: disposed stops handle from being released a second
        /// time.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
    }
}

using ZenraVel.Views.GameTables.SubViews;
using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;

using Xamarin.Forms;

namespace ZenraVel.Views.GameTables.SubViews
{
    /// <summary>
    /// Left-aligned chat bubble: a grey text frame with a tail image under its left end, 180 wide
    /// by 70 high (55 + 15 absolute rows).
    /// </summary>
    public class CSTBubbleChatLeft : Grid, IDisposable
    {

        #region LeftPlayer Chat Bubble

        Frame frmChatMsg1;
        Label lblChatMsg1;
        Image ChatIcon1;
        public static readonly BindableProperty LeftPlayerChatTextProperty = BindableProperty.Create(propertyName: "LeftPlayerChatText",
                                                              returnType: typeof(string),
                                                              declaringType: typeof(CSTBubbleChatLeft),
                                                              defaultValue: "",
                                                              defaultBindingMode: BindingMode.TwoWay);
        public string LeftPlayerChatText
        {
            get { return (string)GetValue(LeftPlayerChatTextProperty); }
            set { SetValue(LeftPlayerChatTextProperty, value); }
        }

        #endregion LeftPlayer Chat Bubble

        bool disposed = false;
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);

        public CSTBubbleChatLeft()
        {
            // Children inherit this context, so the label's "LeftPlayerChatText" binding reads
            // this control's own property.
            BindingContext = this;
            AddControl();
            RowSpacing = 0;
            ColumnSpacing = 0;
            Padding = 0;
            this.WidthRequest = 180;
        }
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

            // Top 1 and bottom -1 shift the frame one unit down, so its lower edge meets the tail
            // row.
            frmChatMsg1 = new Frame
            {
                Margin = new Thickness(0, 1, 0, -1),
                HasShadow = false,
                Padding = 5,
                BackgroundColor = Color.FromHex("#e6e6e6"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.End
            };

            lblChatMsg1 = new Label
            {
                FontSize = 11,
                TextColor = Color.FromHex("#010202"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            lblChatMsg1.SetBinding(Label.TextProperty, new Binding("LeftPlayerChatText", BindingMode.Default));
            frmChatMsg1.Content = lblChatMsg1;


            Grid.SetRow(frmChatMsg1, 0);
            Grid.SetColumn(frmChatMsg1, 0);
            Grid.SetColumnSpan(frmChatMsg1, 2);
            Children.Add(frmChatMsg1);

            // Left 6 with right -6 moves the tail 6 units in from the left edge without shrinking
            // its slot. Bottom 3 lifts it off the row's floor.
            ChatIcon1 = new Image
            {
                Source = "callout_tail_left.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(6, 0, -6, 3)
            };

            Grid.SetRow(ChatIcon1, 1);
            Grid.SetColumn(ChatIcon1, 0);
            Grid.SetColumnSpan(ChatIcon1, 2);
            Children.Add(ChatIcon1);



        }

        ~CSTBubbleChatLeft()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Once disposed is set, repeat calls return at once. The handle is released only when
        /// disposing is true.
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

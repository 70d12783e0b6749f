/*
 * Shows a reconnecting notice: a single full-size cell with a running white activity indicator in
 * the centre and, below it, a white two-line label asking the user to wait and stay in the
 * session. The label's font size is 13 on iOS and 15 on other platforms. Dispose releases a handle
 * field at most once, guarded by a flag.
 */
using System;
using Xamarin.Forms;

namespace ZenraVel.Views.GameTables.SubViews
{
    public class CSTNoInternetView : Grid, IDisposable
    {
        public CSTNoInternetView()
        {
            AddControl();
        }

        public void AddControl()
        {

            // One 100-star row and one 100-star column make a single cell covering the whole view,
            // so both children are centred on the same point.
            RowDefinitions.Insert(0, new RowDefinition
            {
                Height = new GridLength(100, GridUnitType.Star)
            });  // row 0
            ColumnDefinitions.Insert(0, new ColumnDefinition
            {
                Width = new GridLength(100, GridUnitType.Star)
            }); // column 0


            ActivityIndicator ObjActivityIndicator = new ActivityIndicator()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White,
                IsRunning = true
            };
            Grid.SetRow(ObjActivityIndicator, 0);
            Grid.SetColumn(ObjActivityIndicator, 0);
            Children.Add(ObjActivityIndicator);

            // The label shares the spinner's cell. Its 70-unit top margin shifts its centred
            // position down, so the text sits below the spinner.
            Label LblNoInternet = new Label()
            {
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 70, 0, 0),
                Text = "Trying to reconnect please wait!\nDo not leave session",
                FontSize = Device.RuntimePlatform == "iOS" ? 13 : 15
            };
            Grid.SetRow(LblNoInternet, 0);
            Grid.SetColumn(LblNoInternet, 0);
            Children.Add(LblNoInternet);

        }

        #region IDisposable Support
        private bool disposed = false;
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);

        // Destructor
        ~CSTNoInternetView()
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
            // After the first call the flag is set, so any later Dispose, including one from the
            // finalizer, returns here without touching the handle.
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

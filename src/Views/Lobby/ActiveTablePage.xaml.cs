using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels;
using ZenraVel.ViewModels.Lobby;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.Lobby
{
    /// <summary>
    /// Page to show active Tables to Continue
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActiveTablePage : ContentPage, IDisposable
    {
        /// <summary>
        /// The vm
        /// </summary>
        private GameLobbyViewModel vm = new GameLobbyViewModel();
        /// <summary>
        /// The taped table ID
        /// </summary>
        private string TableID;
        /// <summary>
        /// The active tab Selected
        /// </summary>
        private string ActiveTab = "Active";
        /// <summary>
        /// The taped data
        /// </summary>
        private object TableData;
        /// <summary>
        /// To stop double taps on page
        /// </summary>
        private bool IsTapped;
        /// <summary>
        /// The disposed
        /// </summary>
        private bool disposed;
        /// <summary>
        /// The Safe Handle to tackle the Memory
        /// </summary>
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);

        #region Init
        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveTablePage"/> class.
        /// </summary>
        public ActiveTablePage()
        {
            BindingContext = vm;

            InitializeComponent();
            vm.UpdateActiveTableLobby += () =>
            {
                BindDataToListView();
            };

            MessagingCenter.Subscribe<App>((App)Application.Current, "SetMenuOptionTabActive", (sender) =>
               {
                   Menuoption();
               });
            MessagingCenter.Subscribe<App>((App)Application.Current, "ActiveTableList", (sender) =>
               {
                   GetActiveTablesCount();
               });
            MessagingCenter.Subscribe<App>((App)Application.Current, "LoadValuesAfterLogin", (sender) =>
            {
                GetActiveTablesCount();
            });
            MessagingCenter.Subscribe<App, TournamentInfo>((App)Application.Current, "AddTourneyWatcherTables", (sender, ObjData) =>
            {
                vm.AddWatcherTourney(ObjData);
            });
            MessagingCenter.Subscribe<App, string>((App)Application.Current, "RemoveTourneyWatcherTables", (sender, TableId) =>
            {
                vm.CloseWatcherFromTable(TableId);
            });
            MessagingCenter.Subscribe<App>((App)Application.Current, "ActiveTableListAndCount", (sender) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        UpdateActivePlayerList();

                    }
                    catch (Exception) { }
                });
            });
        }

        /// <summary>
        /// Updates the active player list.
        /// </summary>
        public async void UpdateActivePlayerList()
        {
            try
            {
                await System.Threading.Tasks.Task.Delay(4000);
                GetActiveTablesCount();
                BindDataToListView();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Gets the active tables count.
        /// </summary>
        public async void GetActiveTablesCount()
        {
            await vm.GetActiveTablesCount();
            Device.BeginInvokeOnMainThread(() =>
            {
            });
        }
        #endregion

        #region Events
        /// <summary>
        /// Shows / Hides menu.
        /// </summary>
        public void Menuoption()
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible == true)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible == true)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
            }
            catch (Exception) { }

        }


        /// <summary>
        /// Called when [image background tap].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The arguments.</param>
        private void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {

                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible == true)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible == true)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnImageBGTap " + ex.Message);
            }
        }
        /// <summary>
        /// Closing the Table from Active / watcher list
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
        public async void OnCloseTable(object sender, EventArgs args)
        {
            try
            {
                ActiveTableList.IsEnabled = false;
                vm.IsBusy = true;
                GameLobbyViewModel.ActiveTableTabModel ObjData = (GameLobbyViewModel.ActiveTableTabModel)((BoxView)sender).BindingContext;
                if (ObjData.IsTable)
                {
                    TableID = ObjData.tableid.ToString();
                }
                else
                {
                    TableID = ObjData.Tournamentid.ToString() + "-" + ObjData.tableid.ToString();
                }
                MessagingCenter.Send<App, string>((App)Application.Current, "CloseTableFromActiveList", TableID);
                ActiveTableList.IsEnabled = true;
                vm.RemoveWatcherTourney(ObjData);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTab-OnCloseTable " + ex.Message);
            }
        }
        #endregion

        #region Lifecycle
        /// <summary>
        /// When Page is showing.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                IsTapped = false;
                BindDataToListView();
                GetActiveTablesCount();
                MenuOption_OnMenuClicked(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTab-OnAppearing " + ex.Message);
            }

        }

        /// <summary>
        /// Binds the data to list view.
        /// </summary>
        public async void BindDataToListView()
        {
            try
            {
                vm.IsBusy = true;
                ActiveTableList.IsEnabled = false;
                await vm.GetActiveTables();
                ActiveTableList.FlowItemsSource = null;
                SetTab(ActiveTab);
                ActiveTableList.IsEnabled = true;
                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                ActiveTableList.IsEnabled = true;
                vm.IsBusy = false;
                ModCommon.TraceLog("Error ActiveTab-BindDataToListView " + ex.Message);
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Handles the ItemTapped event of the Handle_SiteSelected control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ItemTappedEventArgs"/> instance containing the event data.</param>
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                TableData = e.Item;

                if (!IsTapped)
                {

                    IsTapped = true;

                    await ModCommon.ShowGamePageLoading();
                    OnTableTap();
                }

            }
            catch (Exception ex)
            {
                IsTapped = false;
                ModCommon.TraceLog("Error ActiveTables-Handle_ItemTapped " + ex.Message);

            }
        }

        /// <summary>
        /// Called when [game table tap].
        /// </summary>
        /// <returns></returns>
        public async Task OnTableTap()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    ModCommon.ImplemultiTable.NotifyMultiGameTableControl((dynamic)TableData);
                    if (!ModCommon.IsGameTableOpen)
                    {
                        MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", true);
                    }
                    ModCommon.ClosePopupPage();
                    IsTapped = false;
                }
                catch (Exception ex)
                {
                    IsTapped = false;
                    ModCommon.TraceLog("Error ActiveTables-OpenTableFromActive [INNER] " + ex.Message + ex.StackTrace);
                }
            });
        }

        /// <summary>
        /// Handles the Clicked event of the Active control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Active_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTab("Active");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTables-Active_Clicked " + ex.Message);
            }
        }

        /// <summary>
        /// Handles the Clicked event of the Watcher control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Watcher_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTab("Watcher");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTables-Watcher_Clicked " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the tab.
        /// </summary>
        /// <param name="Header">The header.</param>
        private void SetTab(string Header)
        {
            try
            {
                if (Header == "Active")
                {
                    ImgActiveTabBG.Opacity = 1;
                    ImgWatcherTabBG.Opacity = 0;
                    ActiveTab = "Active";
                    ActiveTableList.FlowItemsSource = vm.Items;
                    if (vm.Items != null)
                    {
                        if (vm.Items.Count > 0)
                        {
                            lblActiveTable.IsVisible = false;
                        }
                        else
                        {
                            lblActiveTable.IsVisible = true;
                        }
                    }

                }
                else if (Header == "Watcher")
                {
                    ImgWatcherTabBG.Opacity = 1;
                    ImgActiveTabBG.Opacity = 0;
                    ActiveTab = "Watcher";
                    ActiveTableList.FlowItemsSource = vm.WatcherItems;
                    if (vm.WatcherItems != null)
                    {
                        if (vm.WatcherItems.Count > 0)
                        {
                            lblActiveTable.IsVisible = false;
                        }
                        else
                        {
                            lblActiveTable.IsVisible = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTab-SetTab " + ex.Message);
            }

        }

        /// <summary>
        /// Menus the option on menu clicked.
        /// </summary>
        /// <param name="IsClick">if set to <c>true</c> [is click].</param>
        private void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IsClick)
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (IsClick)
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTab-MenuOption_OnMenuClicked " + ex.Message);

            }
        }
        #endregion


        #region Dispose
        /// <summary>
        /// Finalizes an instance of the <see cref="ActiveTablePage"/> class.
        /// </summary>
        ~ActiveTablePage()
        {
            Dispose();
        }

        /// <summary>
        /// Implementing IDisposable.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly
        /// or indirectly by a user's code. Managed and unmanaged resources
        /// can be disposed.
        /// If disposing equals false, the method has been called by the
        /// runtime from inside the finalizer and you should not reference.
        /// other objects. Only unmanaged resources can be disposed.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    this.handle.Dispose();

                }
            }
            disposed = true;

        }
        #endregion
    }
}

/*
 * A popup chat window with two tabs: player chat in MessagesListView and dealer/admin lines in
 * AdminChatListView, both bound to the view model. Typed text leaves through the ChatCommand event
 * as a "SENDCHAT" command array. Incoming player lines from ReceiveChat are added to vm.Messages
 * and mirrored as admin entries, while AddMessagesToChat colors game lines by keyword. Both paths
 * raise ChatMsgUpdate, which the constructor wires to ChatBox_ChatMsgUpdate; that handler appends
 * to the admin list and, on Android, trims it to a cap derived from screen height.
 */
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Chat;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Net.WebSockets;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.Chat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatBox : PopupPage, IDisposable
    {
        /// <summary>
        /// Serves as the BindingContext; it holds both message collections and the outgoing text
        /// that the send and length-limit handlers edit.
        /// </summary>
        MainChatViewModel vm = new MainChatViewModel();

        /// <summary>
        /// Cleared in OnDisappearing.
        /// </summary>
        public bool IsPageOpen = false;

        string outgoingText = string.Empty;

        SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(System.IntPtr.Zero, true);

        /// <summary>
        /// Screen height divided by App.DSF, computed only on Android.
        /// </summary>
        private double MaxScreenHeight;

        /// <summary>
        /// Upper bound on admin messages; it stays 0 off Android, and ChatBox_ChatMsgUpdate skips
        /// trimming while it is 0.
        /// </summary>
        private int MaxMsgCount = 0;

        public ChatBox()
        {
            // Settings are copied into the view model before it becomes the BindingContext, so the
            // first render uses them.
            vm.ChatFontSize = SettingsImplementationChanges.ChatFontSize;
            vm.PlayerChatColor = SettingsImplementationChanges.PColor;
            BindingContext = vm;
            // Subscribed before InitializeComponent, so every admin entry raised by ReceiveChat or
            // AddMessagesToChat reaches the handler that appends it to AdminMessages.
            this.ChatMsgUpdate += ChatBox_ChatMsgUpdate;
            InitializeComponent();

            if (Device.RuntimePlatform == Device.Android)
            {
                // After any change to the collection, a scroll to the newest item is queued on the
                // main thread; LastOrDefault gives null once the list is empty, and any ScrollTo
                // failure is caught and logged.
                vm.Messages.CollectionChanged += (sender, e) => {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            Message lastMessage = vm.Messages.LastOrDefault();
                            MessagesListView.ScrollTo(lastMessage, ScrollToPosition.MakeVisible, false);
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error Messages CollectionChanged " + ex.Message + ex.StackTrace);
                        }
                    });
                };

                // Same auto-scroll for the admin list, which changes on every add and on every
                // trim.
                vm.AdminMessages.CollectionChanged += (s, e) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            AdminMessage lastAdminMessage = vm.AdminMessages.LastOrDefault();
                            AdminChatListView.ScrollTo(lastAdminMessage, ScrollToPosition.MakeVisible, false);
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error ChatBox CollectionChanged " + ex.Message + ex.StackTrace);
                        }
                    });
                };

                this.MaxScreenHeight = App.DisplayScreenHeight / App.DSF;

                // Assumes 20 units per row and keeps two screens of rows, e.g. height 1600 with
                // DSF 2 gives 800, 800 / 20 = 40, times 2 = 80 messages; the int cast truncates.
                MaxMsgCount = ((int)this.MaxScreenHeight / 20) * 2;
            }
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task.
        /// </summary>
        Task ChatBox_ChatMsgUpdate(AdminMessage aMessage)
        {
            try
            {
                vm.AdminMessages.Add(aMessage);

                try
                {
                    // At most one item is removed per add, so once the cap is reached the count
                    // stays at MaxMsgCount and the oldest entry goes first.
                    if (MaxMsgCount > 0 && vm.AdminMessages.Count > MaxMsgCount)
                    {
                        vm.AdminMessages.Remove(vm.AdminMessages.ElementAt(0));
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error ChatBox ChatBox_ChatMsgUpdate[INNER] " + ex.Message + ex.StackTrace);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox ChatBox_ChatMsgUpdate " + ex.Message + ex.StackTrace);
            }

            return Task.CompletedTask;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The dealer tab's opacity serves as the tab state, so reopening the popup
                    // always returns to the player tab.
                    if (ImgDealerChatTabBG.Opacity == 1)
                    {
                        ImgPlayerChatTabBG.Opacity = 1;
                        ImgDealerChatTabBG.Opacity = 0;
                        MessagesListView.IsVisible = true;
                        AdminChatListView.IsVisible = false;
                    }

                    // The count checks avoid indexing an empty collection.
                    if (vm.Messages.Count > 0)
                    {
                        var lastMessage = vm.Messages[vm.Messages.Count - 1];
                        MessagesListView.ScrollTo(lastMessage, ScrollToPosition.MakeVisible, false);
                    }

                    if (vm.AdminMessages.Count > 0)
                    {
                        var lastMessage = vm.AdminMessages[vm.AdminMessages.Count - 1];
                        AdminChatListView.ScrollTo(lastMessage, ScrollToPosition.MakeVisible, false);
                    }
                }
                catch (Exception e)
                {
                    ModCommon.TraceLog("Error Chatbox OnAppearing " + e.Message + e.StackTrace);
                }
            });
        }

        public void OnMessageSend(object sender, EventArgs args)
        {
            try
            {
                // Whitespace-only input is not sent, but the input is still cleared below.
                if (!string.IsNullOrEmpty(vm.OutGoingText.ToString().Trim()))
                {
                    if (vm.OutGoingText.Contains("\n"))
                    {
                        // Newlines are replaced by the literal text //n, e.g. "hi\nthere" is sent
                        // as "hi//nthere".
                        vm.OutGoingText = vm.OutGoingText.Replace("\n", "//n");
                    }   
                    // The command name comes first, then the trimmed text; if nothing subscribes
                    // to ChatCommand, nothing is sent.
                    string[] cmdArray = { "SENDCHAT", vm.OutGoingText.ToString().Trim() };
                    this.ChatCommand?.Invoke(cmdArray);
                }

                vm.OutGoingText = string.Empty;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnMessageSend " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Expects cmdArray as sender email, text and avatar; an array with fewer than three
        /// elements throws, and the exception is caught and logged. When the sender matches the
        /// current user's email, the message is outgoing and shows only the time; otherwise it
        /// shows the time, three spaces and the sender, e.g. "14:05   name".
        /// </summary>
        public void ReceiveChat(string[] cmdArray)
        {
            try
            {
                bool isIncoming = false;
                string nText = "";

                if (App.objMainUserViewModel.UserEmail == cmdArray[0].Trim())
                {
                    isIncoming = false;
                    nText = string.Format("{0:HH:mm}", DateTime.Now);
                }
                else
                {
                    isIncoming = true;

                    nText = string.Format("{0:HH:mm}   {1}", DateTime.Now, cmdArray[0].Trim());
                }

                var message = new Message()
                {
                    Text = cmdArray[1],
                    IsIncoming = isIncoming,
                    TimeNPlayerName = nText,
                    PlayerAvatar = cmdArray[2],
                    ChatFontSize = SettingsImplementationChanges.ChatFontSize,
                    PlayerChatColor = SettingsImplementationChanges.PColor
                };

                vm.Messages.Add(message);

                // Each player message is copied to the admin list as "sender : text", marked as
                // not an admin message.
                AdminMessage adminMsg = new AdminMessage()
                {
                    TimeNPlayerName = cmdArray[0].Trim(),
                    Text = cmdArray[0].Trim() + " : " + cmdArray[1],
                    IsAdminMessage = false,
                    MessageColor = SettingsImplementationChanges.PColor,
                    AdminMessageFontSize = SettingsImplementationChanges.ChatFontSize
                };

                ChatMsgUpdate?.Invoke(adminMsg);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox-ReceiveChat " + ex.Message);
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the dealer color applies to text with
        /// "Dealing" and no '*', or to any text with "shows". Otherwise "win" or "won" selects the
        /// win color, e.g. "Dealing * won" gets WColor; everything else gets the player color. All
        /// checks are case-sensitive.
        /// </summary>
        public void AddMessagesToChat(string message)
        {
            try
            {
                AdminMessage adminMessage = new AdminMessage();

                if (message.Contains("Dealing") && !message.Contains('*') || message.Contains("shows"))
                {

                    adminMessage.MessageColor = SettingsImplementationChanges.DColor;
                }
                else if (message.Contains("win") || message.Contains("won"))
                {

                    adminMessage.MessageColor = SettingsImplementationChanges.WColor;
                }
                else
                {

                    adminMessage.MessageColor = SettingsImplementationChanges.PColor;
                }

                adminMessage.AdminMessageFontSize = SettingsImplementationChanges.ChatFontSize;
                adminMessage.AdminText = message;
                adminMessage.Text = message;
                // Unlike mirrored player lines, these set AdminText as well as Text and are
                // flagged as admin messages.
                adminMessage.IsAdminMessage = true;

                ChatMsgUpdate?.Invoke(adminMessage);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox-AddMessagesToChat " + ex.Message);
            }
        }

        private void RemoveExtraMessages()
        {
            try
            {
                // Uses the list's RowHeight in place of the fixed 20, e.g. 800 / 40 * 2 = 40 with
                // integer division; a result of zero or less skips the trim.
                int maxMsgCnt = (int)(App.DisplayScreenHeight / App.DSF) / AdminChatListView.RowHeight * 2;

                if (maxMsgCnt > 0 && vm.AdminMessages.Count > maxMsgCnt)
                {
                    vm.AdminMessages.Remove(vm.AdminMessages.ElementAt(0));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox-RemoveExtraMessages " + ex.Message);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            // PopAsync is called only while a popup is on the stack, and it is not awaited.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        private void PlayerChat_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Shows the player list and marks its tab; OnAppearing reads the dealer tab
                // opacity set here.
                ImgPlayerChatTabBG.Opacity = 1;
                ImgDealerChatTabBG.Opacity = 0;
                MessagesListView.IsVisible = true;
                AdminChatListView.IsVisible = false;
            }
            catch (Exception ex)
            {
            }
        }

        private void AdminChat_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Mirror of PlayerChat_Clicked for the dealer tab.
                ImgDealerChatTabBG.Opacity = 1;
                ImgPlayerChatTabBG.Opacity = 0;
                MessagesListView.IsVisible = false;
                AdminChatListView.IsVisible = true;
            }
            catch (Exception ex)
            {
            }
        }

        private void TxtMessage_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (e.NewTextValue != null)
                {
                    // Truncates the view model text to its first 65 characters.
                    if (e.NewTextValue.Length > 65)
                    {
                        vm.OutGoingText = vm.OutGoingText.Remove(65);
                    }


                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox-TxtMessage_TextChanged " + ex.Message);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the back press as unhandled, so the default back behavior
            // proceeds.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs after the base handler, each time the popup disappears.
            this.IsPageOpen = false;
        }

        public event ChatCommandDelegate ChatCommand;

        public event ChatAddDelegate ChatMsgUpdate;

        /// <summary>
        /// The finalizer calls Dispose, which also suppresses any further finalization.
        /// </summary>
        ~ChatBox() => Dispose();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        bool disposed = false;

        /// <summary>
        /// Only sets the flag, so a repeated call returns at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            disposed = true;
        }

    }
}

/*
 * Code-behind for the cashier page, which switches between deposit, withdraw, player transfer,
 * history, dashboard, change email and KYC document tabs and forwards user actions to the page's
 * view model `vm`. SetTabs is the central switch: each tab hides the others, marks its box, sets
 * the title, loads any data it needs and reveals its view, with `vm.IsEnablePage` held false while
 * it works. KYC images flow from the gallery cropper into PickKYCDocument, which checks their size
 * and stores bytes and file names on the view model for a later save. Withdraw confirmations and
 * pending-request cancellations run through Rg.Plugins popups tracked in page fields, and their
 * close or refresh events lead back into SetTabs.
 */
namespace ZenraVel.Views.Cashier
{
    using ZenraVel.UtilityClasses;
    using Plugin.SimpleAudioPlayer;
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierHomePage : ContentPage
    {
        /// <summary>
        /// Shows one tab chosen by an exact, case-sensitive header string; any other value changes
        /// nothing. Being async void, it returns to the caller at the first await, so callers
        /// cannot wait for the tab to load. Every branch disables the page before hiding the other
        /// tabs and re-enables it at the end. The catch re-enables it too, so a failed load never
        /// leaves the page locked.
        /// </summary>
        public async void SetTabs(string Header)
        {
            try
            {
                if (Header == "DEPOSIT")
                {
                    vm.IsEnablePage = false;

                    await HideAllTabs();
                    // The animation callback only sets IsVisible, so the 1 ms, rate 1 animation is
                    // used to make the tab visible rather than to fade it in.
                    DepositMoney.Animate("SHOWTAB1", new Animation((v) => {
                            DepositMoney.IsVisible = true;
                    }), 1, 1);

                    vm.TabTitle = "DEPOSIT";
                    DepositBox.Opacity = 1;
                    // The currency list is awaited before the dropdown is bound, so the dropdown
                    // gets the filled PayCurrencyList and not a list that is still loading.
                    await vm.GetCurrencyList();
                    DroupPayCurrency.ItemDataSource = vm.PayCurrencyList;
                    DroupPayCurrency.BindingContext = vm.PayCurrencyList;
                    vm.IsEnablePage = true;

                }
                else if (Header == "WITHDRAW")
                {
                    // Withdraw inputs start enabled and the wallet ID starts read-only, filled
                    // from the main user view model.
                    vm.IsEnabledWithdrawtextbox = true;
                    vm.IsAllowWithdraw = true;
                    vm.IsEnablePage = false;
                    vm.IsEnableUserWalletID = false;
                    vm.UserWalletID = App.objMainUserViewModel.UserWalletID;

                    // A wallet ID that is empty, null or the literal "NOT FOUND" counts as
                    // missing, and only then may the user type one in.
                    if (App.objMainUserViewModel.UserWalletID == "NOT FOUND" || String.IsNullOrEmpty(App.objMainUserViewModel.UserWalletID))
                    {
                        vm.IsEnableUserWalletID = true;
                    }

                    await HideAllTabs();
                    WithdrawBox.Opacity = 1;
                    vm.IsShowWithdrawMsg = false;
                    vm.WithdrawMsg = "";
                    vm.TabTitle = "WITHDRAW";
                    // The shown credit is copied from the main user's current chip count each time
                    // this tab opens.
                    vm.AvailableCredit = App.objMainUserViewModel.PlayerChip;
                    WithdrawMoney.Animate("SHOWTAB2", new Animation((v) => {
                            WithdrawMoney.IsVisible = true;
                    }), 1, 1);
                    vm.IsEnablePage = true;
                }
                else if (Header == "ADDBANK")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    AddBankBox.Opacity = 1;
                    vm.TabTitle = "PLAYER TO PLAYER TRANSFER";
                    AddBank.Animate("SHOWTAB3", new Animation((v) => {
                            AddBank.IsVisible = true;
                    }), 1, 1);
                    vm.IsEnablePage = true;
                }
                else if (Header == "HISTORY")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    HistoryBox.Opacity = 1;
                    vm.TabTitle = "HISTORY";
                    History.Animate("SHOWTAB4", new Animation((v) => {
                        History.IsVisible = true;
                    }), 1, 1);
                    // A null result is treated as no history and shows the empty-state view. A
                    // non-null list is bound as it is, even if it has no items.
                    _TransHistoryListForDeposit = await vm.ShowTransactionHistory();

                    if (_TransHistoryListForDeposit != null)
                    {
                        EmptyHistryCollection.IsVisible = false;
                        HistoryListCollectionView.ItemsSource = _TransHistoryListForDeposit;
                        HistoryListCollectionView.IsVisible = true;
                    }
                    else
                    {
                        HistoryListCollectionView.IsVisible = false;
                        EmptyHistryCollection.IsVisible = true;
                    }

                    vm.IsEnablePage = true;
                }
                else if (Header == "DASHBOARD")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    DashboardBox.Opacity = 1;
                    vm.TabTitle = "DASHBOARD";
                    this.Profile.Animate("SHOWTAB5", new Animation((v) => { this.Profile.IsVisible = true; }), 1, 1);
                    // These calls are not awaited here, so `vm.IsEnablePage` turns true without
                    // waiting for them.
                    BindDashBoardData();
                    GetHistory();
                    vm.IsEnablePage = true;
                }
                else if (Header == "EMAIL")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    vm.TabTitle = "CHANGE EMAIL";
                    vm.OldEmailId = App.objMainUserViewModel.UserEmail;
                    ChangeEmail.Animate("SHOWTAB6", new Animation((v) => {
                            ChangeEmail.IsVisible = true;
                    }), 1, 1);
                    vm.IsEnablePage = true;
                }
                //Document
                else if (Header == "KYCDOCUMENT")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    KYCDocumentBox.Opacity = 1;
                    vm.IsShowWithdrawMsg = false;
                    vm.WithdrawMsg = "";
                    vm.TabTitle = "ADD KYC DOCS";
                    // KYC status is loaded before the national ID tab is preselected. Both the
                    // view model flag and the two tab checkboxes are set, so they agree when the
                    // tab opens.
                    await vm.GetKYCStatus();
                    vm.ISNationalIdSelected = true;
                    TabNationalID.IsChecked = true;
                    TabPassport.IsChecked = false;
                    KYCDocument.Animate("SHOWTAB7", new Animation((v) => { KYCDocument.IsVisible = true; }), 1, 1);
                    vm.IsEnablePage = true;
                }
            }
            catch (Exception ex)
            {
                vm.IsEnablePage = true;
                ModCommon.TraceLog("Error Cashier-SetTabs " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Each of these four handlers passes a fixed identity string to OnPickImageClicked. That
        /// string later decides which image slot PickKYCDocument fills.
        /// </summary>
        private void OnNationalIDFrontImage_Click(object sender, EventArgs args)
        {
            try
            {
                OnPickImageClicked("NationalIDFront");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        private void OnNationalIDBackImage_Click(object sender, EventArgs args)
        {
            try
            {
                OnPickImageClicked("NationalIDBack");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        private void OnPassportFrontImage_Click(object sender, EventArgs args)
        {
            try
            {
                OnPickImageClicked("PassportFront");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        private void OnPassportBackImage_Click(object sender, EventArgs args)
        {
            try
            {
                OnPickImageClicked("PassportBack");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Clears any withdraw or KYC message and opens the gallery cropper. AspectRatioX and
        /// AspectRatioY are both 0 and passed on as they are. When the cropper succeeds it calls
        /// back with the file path, and the captured identity is passed along with it to
        /// PickKYCDocument. Exceptions are written to the console, not the trace log.
        /// </summary>
        private async void OnPickImageClicked(string imageidentity)
        {
            try
            {
                vm.WithdrawMsg = "";
                vm.IsShowWithdrawMsg = false;

                await new NativeControls.ImageCropper
                {
                    AspectRatioX = 0,
                    AspectRatioY = 0,
                    Success = (imageFile) => PickKYCDocument(imageFile, imageidentity)
                }.ShowGallary(this, null);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error picking image: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the whole picked file into memory and checks its size with GetFileSize. If the
        /// file is accepted, it shows the image in the matching preview, stores the bytes in the
        /// matching view model array, and stores the last '/'-separated part of the path as the
        /// document name. For example "/data/x/img01.jpg" gives "img01.jpg". An identity that
        /// matches none of the four names, or a rejected size, stores nothing. Read errors are
        /// caught by the inner handler and logged.
        /// </summary>
        public void PickKYCDocument(string FileImage, string imageidentity)
        {
            try
            {
                try
                {
                    Byte[] btImage = null;
                    double length = 0;
                    btImage = File.ReadAllBytes(FileImage);
                    length = btImage.Length;

                    if (GetFileSize(length) == true)
                    {
                        var filepath = FileImage.Split('/');

                        if (imageidentity == "NationalIDFront")
                        {
                            KYCDocumentNationIdFront.Source = ImageSource.FromFile(FileImage);
                            vm.NationalIdFrontArray = btImage;
                            vm.Doc1Path = filepath[filepath.Length - 1];
                        }
                        if (imageidentity == "NationalIDBack")
                        {
                            KYCDocumentNationIdBack.Source = ImageSource.FromFile(FileImage);
                            vm.NationalIdBackArray = btImage;
                            vm.Doc2Path = filepath[filepath.Length - 1];
                        }
                        else if (imageidentity == "PassportFront")
                        {
                            KYCDocumentPassportFront.Source = ImageSource.FromFile(FileImage);
                            vm.PassportFrontArray = btImage;
                            vm.Doc3Path = filepath[filepath.Length - 1];
                        }
                        else if (imageidentity == "PassportBack")
                        {
                            KYCDocumentPassportBack.Source = ImageSource.FromFile(FileImage);
                            vm.PassportBackArray = btImage;
                            vm.Doc4Path = filepath[filepath.Length - 1];
                        }
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar[INNER] " + ex.Message.ToString() + ex.StackTrace);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Sends touch-completed actions to the view model by their Parameter string. Each action
        /// clears the shared message first, so an old status is not shown next to the new one. If
        /// args is not a TouchCompletedEventArgs, reading Parameter throws, and the outer catch
        /// logs it.
        /// </summary>
        private async void OnQuickActionClick(object sender, EventArgs args)
        {
            try
            {
                TouchEffect.EventArgs.TouchCompletedEventArgs eventArgs = args as TouchEffect.EventArgs.TouchCompletedEventArgs;

                if (Convert.ToString(eventArgs.Parameter) == "GETDEPOSIT")
                {
                    vm.WithdrawMsg = "";
                    vm.IsShowWithdrawMsg = false;
                    await vm.GetDepositAmount();
                }
                else if (Convert.ToString(eventArgs.Parameter) == "SAVEKYCDOCUMENT")
                {
                    try
                    {
                        vm.WithdrawMsg = "";
                        vm.IsShowWithdrawMsg = false;
                        await vm.SaveKycDocument();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error Cashier-SAVEKYCDOCUMENT " + ex.Message.ToString());
                    }
                }
                else if (Convert.ToString(eventArgs.Parameter) == "OnBtnWITHDRAW")
                {
                    try
                    {
                        vm.WithdrawMsg = "";
                        vm.IsShowWithdrawMsg = false;
                        await vm.GetCashOutAmount();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error Cashier-ONBTNWITHDRAWClick " + ex.Message.ToString());
                    }
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnQuickActionClick " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Keeps the KYC tab checkboxes mutually exclusive and couples the two fee options.
        /// Checking fee-paid-by-user also checks fixed rate, and unchecking fixed rate also clears
        /// fee-paid-by-user. So through this handler IsFeePaidByUser is never true while
        /// IsFixedRate is false. For each change, both the view model flag and the checkbox are set
        /// so the two stay in step.
        /// </summary>
        private void CSTCheckBox_OnCheckedChanged(string arg1, bool arg2)
        {
            try
            {
                switch (arg1)
                {
                    case "SelectNationalIDTab":
                        TabNationalID.IsChecked = true;
                        TabPassport.IsChecked = false;
                        vm.ISNationalIdSelected = true;
                        break;
                    case "SelectPassportTab":
                        TabNationalID.IsChecked = false;
                        TabPassport.IsChecked = true;
                        vm.ISNationalIdSelected = false;
                        break;
                    case "CheckFixedRate":
                        // arg2 carries the new checked state. The tab cases ignore it and always
                        // select their own tab.
                        if (arg2)
                        {
                            vm.IsFixedRate = true;
                            ChkFixedrate.IsChecked = true;
                        }
                        else
                        {
                            vm.IsFixedRate = false;
                            ChkFixedrate.IsChecked = false;
                            vm.IsFeePaidByUser = false;
                            ChkfeePaidbyUser.IsChecked = false;
                        }
                        break;
                    case "CheckFeePaidbyUser":
                        if (arg2)
                        {
                            vm.IsFixedRate = true;
                            ChkFixedrate.IsChecked = true;
                            vm.IsFeePaidByUser = true;
                            ChkfeePaidbyUser.IsChecked = true;
                        }
                        else
                        {
                            vm.IsFeePaidByUser = false;
                            ChkfeePaidbyUser.IsChecked = false;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTGameTableSlideUpPanel CSTCheckBox_OnCheckedChanged" + ex.Message + ex.StackTrace);
            }
        }

        private async Task PopupCloseCommand()
        {
        }

        /// <summary>
        /// Re-runs the KYC tab setup, which loads the KYC status again and resets the national ID
        /// selection.
        /// </summary>
        private async Task OnCloseKYCPopup()
        {
            SetTabs("KYCDOCUMENT");
        }
        /// <summary>
        /// Returns to the dashboard and then asks the view model for a reference ID. SetTabs is not
        /// awaited, so the request starts while the dashboard is still loading.
        /// </summary>
        private async Task OnPaymentSucccessfull()
        {
            SetTabs("DASHBOARD");
            vm.GetRefrenceId();
        }
        public void OnPaymentGatewayTap1(object sender, EventArgs args)
        {
            SetPaymentTab("PayUMoney");
        }
        public void OnPaymentGatewayTap2(object sender, EventArgs args)
        {
            SetPaymentTab("PayTM");
        }

        /// <summary>
        /// Only the two known gateway names change PaymentGatewayType. Any other value leaves the
        /// current type as it is.
        /// </summary>
        private void SetPaymentTab(string StrBtnName)
        {
            try
            {
                if (StrBtnName == "PayTM")
                {
                    vm.PaymentGatewayType = "PayTM";
                }
                else if (StrBtnName == "PayUMoney")
                {
                    vm.PaymentGatewayType = "PayUMoney";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-SetPaymentTab " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Path.GetRandomFileName returns a random name in 8.3 form, such as "abcdefgh.ijk". Taking
        /// out the dot leaves an 11-character string of letters and digits.
        /// </summary>
        public static string GetRandomString()
        {
            string path = Path.GetRandomFileName();
            path = path.Replace(".", "");
            return path;
        }
        /// <summary>
        /// Sends the player-to-player transfer. Only the exact STATUS "Successfull" counts as
        /// success and clears the form fields. Any other status is shown together with the
        /// reference. A null result throws on the STATUS read, and the catch logs it.
        /// </summary>
        public async void OnButtonSaveBank(object sender, EventArgs args)
        {
            try
            {
                var obj = await vm.SubmitPlayerToPlayerTransfer();

                if (obj.STATUS == "Successfull")
                {
                    CustomToast.ShortMessage("Transaction done successfully with ReferenceId " + obj.REFERENCE);
                    vm.OpponentPlayerName = string.Empty;
                    vm.OpponentPlayerChips = 0;
                    vm.TransferComments = string.Empty;
                }
                else
                {
                    CustomToast.ShortMessage(obj.STATUS + obj.REFERENCE);
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnButtonSaveBank " + ex.Message.ToString());
            }
        }
        //Action Pending Requests 
        private async void OnBtnPendingRequest(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Opens the cancel popup only while a pending withdraw transaction exists. The
                // IsPageOpen check stops a second tap from pushing a second copy while one is
                // still showing.
                if (vm.IsPendingReqTransExists)
                {
                    if (ObjCancelWithdrawRequest != null && ObjCancelWithdrawRequest.IsPageOpen)
                    {
                        return;
                    }
                    ObjCancelWithdrawRequest = new CancelWithdrawRequest(vm.ObjPendingWithdrawTrans);
                    ObjCancelWithdrawRequest.IsPageOpen = true;
                    // When the popup raises RefreshWithdrawTab, the withdraw tab and the gateway
                    // notes are reloaded through OnRefreshWithdrawTab.
                    ObjCancelWithdrawRequest.RefreshWithdrawTab += OnRefreshWithdrawTab;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjCancelWithdrawRequest, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage OnBtnPendingRequest " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        public void OnRefreshWithdrawTab()
        {
            SetTabs("WITHDRAW");
            GetPaymentgatewayNotes();
        }
        /// <summary>
        /// Opens the deposit URL in the system browser and re-enables deposits 30 seconds later.
        /// The timer callback returns false, so it fires only once. If the URL is malformed or the
        /// browser fails, deposits are re-enabled at once in the catch.
        /// </summary>
        private async void OnOpenDepositPage(string Webwrl)
        {
            try
            {
                await Xamarin.Essentials.Browser.OpenAsync(new Uri(Webwrl), Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
                Device.StartTimer(TimeSpan.FromSeconds(30), () =>
                {
                    vm.IsAllowDeposit = true;
                    return false;
                });
            }
            catch (Exception)
            {
                vm.IsAllowDeposit = true;
            }
        }
        //Withdraw Screen Start
        private async void OnShowWithdrawConfirmPopup(ZenraVel.Models.WithdrawConditionsData ConfirmData)
        {
            try
            {
                if (ObjWithdrawConfirmPopup != null && ObjWithdrawConfirmPopup.IsPageOpen)
                {
                    return;
                }
                ObjWithdrawConfirmPopup = new ZenraVel.Views.Cashier.WithdrawConfirmPopup(ConfirmData);
                ObjWithdrawConfirmPopup.IsPageOpen = true;
                ObjWithdrawConfirmPopup.PopupConfirm += WithdrawConfirmation_PopupConfirm;
                ObjWithdrawConfirmPopup.PopupClose += WithdrawConfirmation_PopupClose;
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjWithdrawConfirmPopup, true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnShowWithdrawConfirmPopup " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Detaches both handlers and drops the popup reference, so the next withdraw opens a fresh
        /// popup. It then turns IsAllowWithdraw back on so the withdraw button works again.
        /// </summary>
        private async Task WithdrawConfirmation_PopupClose()
        {
            try
            {
                if (ObjWithdrawConfirmPopup != null)
                {
                    ObjWithdrawConfirmPopup.PopupConfirm -= WithdrawConfirmation_PopupConfirm;
                    ObjWithdrawConfirmPopup.PopupClose -= WithdrawConfirmation_PopupClose;
                    ObjWithdrawConfirmPopup = null;
                }
                vm.IsAllowWithdraw = true;
            }
            catch (Exception ex)
            {
                vm.IsAllowWithdraw = true;
                ModCommon.TraceLog("Error WithdrawConfirmation_PopupClose " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// The order is: detach the popup, show progress, run the withdraw request, play a sound,
        /// wait one second, hide progress, then refresh the shown credit and show the server's
        /// STATUS as the withdraw message. A null response leaves the message hidden. On failure
        /// the catch stops the progress and allows another withdraw.
        /// </summary>
        private async Task WithdrawConfirmation_PopupConfirm()
        {
            try
            {
                if (ObjWithdrawConfirmPopup != null)
                {
                    ObjWithdrawConfirmPopup.PopupConfirm -= WithdrawConfirmation_PopupConfirm;
                    ObjWithdrawConfirmPopup.PopupClose -= WithdrawConfirmation_PopupClose;
                    ObjWithdrawConfirmPopup = null;
                }
                ProgressStart();

                ZenraVel.Models.TransactionResponse objResponse = await vm.WithdrwalAmountCurrencyConvert();
                DependencyService.Get<INetworkOperations>().PlaySound();
                await Task.Delay(1000);
                ProgressStop();
                vm.AvailableCredit = App.objMainUserViewModel.PlayerChip; // the balance the server has sent since
                if (objResponse != null)
                {
                    vm.WithdrawMsg = objResponse.STATUS;
                    vm.IsShowWithdrawMsg = true;
                }
            }
            catch (Exception ex)
            {
                vm.IsAllowWithdraw = true;
                ProgressStop();
                ModCommon.TraceLog("Error CashierHomePage WithdrawConfirmation_PopupConfirm " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        public async void ForWithdrawBank(object sender, EventArgs args)
        {
            await vm.OpenWithdrawBankList();
        }
        private async void OnActionPendingReq()
        {
        }
        #region Action Pending Requests

        /// <summary>
        /// The flag is reset before the query, so an earlier true value cannot outlast a request
        /// that finds nothing or fails. When a pending request exists, the withdraw button moves to
        /// column 2 with span 1 to make room for the pending-request button. Otherwise it takes
        /// columns 0 to 2 with span 3.
        /// </summary>
        public async Task CheckPendingWithdrawRequests()
        {
            try
            {
                vm.IsPendingReqTransExists = false;
                await vm.GetPendingWithdrawRequest();
                if (vm.IsPendingReqTransExists)
                {
                    vm.IsShowPendingWithdrawReqBtn = true;
                    Grid.SetColumn(BtnWithdrawMoney, 2);
                    Grid.SetColumnSpan(BtnWithdrawMoney, 1);
                }
                else
                {
                    vm.IsShowPendingWithdrawReqBtn = false;
                    Grid.SetColumn(BtnWithdrawMoney, 0);
                    Grid.SetColumnSpan(BtnWithdrawMoney, 3);
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier - CheckPendingWithdrawRequests " + ex.Message.ToString());
            }
        }
        #endregion
        /// <summary>
        /// Returns false only when the length is at least MaxLength and the ratio length/MaxLength,
        /// rounded to two decimals, is greater than 3. For example, 3.5 × MaxLength gives 3.5,
        /// which is rejected with a toast, while 2.9 × MaxLength is accepted. Formatting errors are
        /// logged and leave the result true.
        /// </summary>
        public bool GetFileSize(double legnth)
        {
            bool bIsCorrect = true;
            try
            {
                if (legnth >= MaxLength)
                {
                    var temp = Convert.ToDouble(String.Format("{0:##.##}", (legnth / MaxLength)));
                    if (temp > 3)
                    {
                        bIsCorrect = false;
                        CustomToast.ShortMessage("Please Select Document less than 2 MB");
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-GetFileSize " + ex.Message.ToString());
            }
            return bIsCorrect;
        }
        private void SetRadioBtnTabs(string StrName)
        {
            try
            {
                if (StrName == "ETH" || StrName == "")
                {

                }
                else if (StrName == "SITMAXLIMIT")
                {

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BigBlind-SetTabs " + ex.Message.ToString());
            }
        }
        private void OnETHBtnClick(object sender, EventArgs args)
        {
            SetRadioBtnTabs("ETH");
        }

        /// <summary>
        /// The clipboard write is not awaited, so the toast appears without waiting for the copy to
        /// finish.
        /// </summary>
        private void OnbtnCopyAdminWalletId(object sender, System.EventArgs e)
        {
            Xamarin.Essentials.Clipboard.SetTextAsync(vm.AdminWalletID);
            CustomToast.ShortMessage("copied.");
        }
        private async void OnChangeEmailId(object sender, System.EventArgs e)
        {
            await vm.ChangeEmailAddress();
        }
        /// <summary>
        /// Toggles the pay-currency dropdown open or closed.
        /// </summary>
        public void OnWithdrawbanksClick(object sender, System.EventArgs args)
        {
            if (DroupPayCurrency.IsVisible)
            {
                DroupPayCurrency.IsVisible = false;
            }
            else
            {
                DroupPayCurrency.IsVisible = true;
            }
        }
        /// <summary>
        /// The tapped item is read through dynamic, so its PayCurrency property is looked up at
        /// runtime. An item without that property throws, and the catch only closes the dropdown. A
        /// null item is ignored and leaves the dropdown open.
        /// </summary>
        private void OnDropDownWithdrawBanksItemClick(object sender, System.EventArgs args)
        {
            try
            {
                var obj = (ItemTappedEventArgs)args;
                if (obj.Item == null)
                {
                    return;
                }
                dynamic PayCurrency = obj.Item;
                vm.Selpay_currency = PayCurrency.PayCurrency;
                DroupPayCurrency.IsVisible = false;
            }
            catch (Exception)
            {
                DroupPayCurrency.IsVisible = false;
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}

/*
 * Each cashier action posts a JSON body, built from the bound properties and the signed-in user's
 * e-mail, to an API method through Post, then reads named fields of the reply. Results reach the
 * screens through bound properties, through WithdrawMsg via ShowMsg, through the
 * ShowWithdrawConfirm event or as return values. Two flags stop repeats: IsAllowDeposit while a
 * gateway page is open, and IsAllowWithdraw from GetCashOutAmount until a withdrawal fails or is
 * refused. Some methods catch and log errors; the others let exceptions reach their caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using ZenraVel.Models;
using ZenraVel.Models.Cashier;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.Cashier;
using ZenraVel.Views.CommanPages;

namespace ZenraVel.ViewModels.Cashier
{
    // The cashier: deposit, withdraw, transfer, history, dashboard, e-mail and KYC documents, each asked of the server.
    public class CashierViewModel : BaseViewModel
    {
        /// <summary>
        /// Raised by GetCashOutAmount with the reply's conditions when the server accepts the
        /// amount; IsAllowWithdraw is left false when it fires.
        /// </summary>
        public event Action<WithdrawConditionsData> ShowWithdrawConfirm;

        /// <summary>
        /// The page, withdraw box, national-ID choice and account-number field start enabled or
        /// true; every other flag starts false.
        /// </summary>
        bool isEnablePage = true, isEnabledWithdrawtextbox = true, isEnableUserWalletID, isShowWithdrawMsg, iSNationalIdSelected = true, isShowPendingWithdrawReqBtn, isShowLoadrPage, isEnableAccountNo = true;
        string tabTitle, userWalletID, withdrawMsg, oldEmailId, newEmailId, paymentGatewayType, opponentPlayerName, transferComments, adminWalletID, withdrawAmount, password, selpay_currency, depositAmount, withdrawBankName, withdrawAccountNo, kycStatus, kycNote, panCardNumber, adharCardNumber, playerFirstName, playerLastName;
        double availableCredit, opponentPlayerChips;

        public bool IsEnablePage { get => isEnablePage; set => SetProperty(ref isEnablePage, value); }
        public bool IsEnabledWithdrawtextbox { get => isEnabledWithdrawtextbox; set => SetProperty(ref isEnabledWithdrawtextbox, value); }
        public bool IsEnableUserWalletID { get => isEnableUserWalletID; set => SetProperty(ref isEnableUserWalletID, value); }
        public bool IsShowWithdrawMsg { get => isShowWithdrawMsg; set => SetProperty(ref isShowWithdrawMsg, value); }
        public bool ISNationalIdSelected { get => iSNationalIdSelected; set => SetProperty(ref iSNationalIdSelected, value); }
        public bool IsShowPendingWithdrawReqBtn { get => isShowPendingWithdrawReqBtn; set => SetProperty(ref isShowPendingWithdrawReqBtn, value); }
        public bool IsShowLoadrPage { get => isShowLoadrPage; set => SetProperty(ref isShowLoadrPage, value); }
        public bool IsEnableAccountNo { get => isEnableAccountNo; set => SetProperty(ref isEnableAccountNo, value); }
        public string TabTitle { get => tabTitle; set => SetProperty(ref tabTitle, value); }
        public string UserWalletID { get => userWalletID; set => SetProperty(ref userWalletID, value); }
        public string WithdrawMsg { get => withdrawMsg; set => SetProperty(ref withdrawMsg, value); }
        public string OldEmailId { get => oldEmailId; set => SetProperty(ref oldEmailId, value); }
        public string NewEmailId { get => newEmailId; set => SetProperty(ref newEmailId, value); }
        public string PaymentGatewayType { get => paymentGatewayType; set => SetProperty(ref paymentGatewayType, value); }
        public string OpponentPlayerName { get => opponentPlayerName; set => SetProperty(ref opponentPlayerName, value); }
        public string TransferComments { get => transferComments; set => SetProperty(ref transferComments, value); }
        public string AdminWalletID { get => adminWalletID; set => SetProperty(ref adminWalletID, value); }
        public string WithdrawAmount { get => withdrawAmount; set => SetProperty(ref withdrawAmount, value); }
        public string Password { get => password; set => SetProperty(ref password, value); }
        public string Selpay_currency { get => selpay_currency; set => SetProperty(ref selpay_currency, value); }
        public string DepositAmount { get => depositAmount; set => SetProperty(ref depositAmount, value); }
        public string WithdrawBankName { get => withdrawBankName; set => SetProperty(ref withdrawBankName, value); }
        public string WithdrawAccountNo { get => withdrawAccountNo; set => SetProperty(ref withdrawAccountNo, value); }
        public string KYCStatus { get => kycStatus; set => SetProperty(ref kycStatus, value); }
        public string KYCNote { get => kycNote; set => SetProperty(ref kycNote, value); }
        public string PANCardNumber { get => panCardNumber; set => SetProperty(ref panCardNumber, value); }
        public string AdharCardNumber { get => adharCardNumber; set => SetProperty(ref adharCardNumber, value); }
        public string PlayerFirstName { get => playerFirstName; set => SetProperty(ref playerFirstName, value); }
        public string PlayerLastName { get => playerLastName; set => SetProperty(ref playerLastName, value); }
        public double AvailableCredit { get => availableCredit; set => SetProperty(ref availableCredit, value); }
        public double OpponentPlayerChips { get => opponentPlayerChips; set => SetProperty(ref opponentPlayerChips, value); }

        /// <summary>
        /// These flags are plain properties and raise no PropertyChanged, so bindings do not follow
        /// them.
        /// </summary>
        public bool IsAllowWithdraw { get; set; } = true;
        public bool IsAllowDeposit { get; set; } = true;
        public bool IsFixedRate { get; set; }
        public bool IsFeePaidByUser { get; set; }
        /// <summary>
        /// Set only by GetPendingWithdrawRequest, from whether the reply held a pending request.
        /// </summary>
        public bool IsPendingReqTransExists { get; set; }
        public PendingWithdrawTrans ObjPendingWithdrawTrans { get; set; }
        public List<PayCurrencyData> PayCurrencyList { get; set; }
        public string WithdrawBankID { get; set; }
        /// <summary>
        /// Doc1 and Doc2 name the national ID's front and back images, Doc3 and Doc4 the
        /// passport's; SaveKycDocument picks a pair by ISNationalIdSelected.
        /// </summary>
        public string Doc1Path { get; set; }
        public string Doc2Path { get; set; }
        public string Doc3Path { get; set; }
        public string Doc4Path { get; set; }
        public byte[] NationalIdFrontArray { get; set; }
        public byte[] NationalIdBackArray { get; set; }
        public byte[] PassportFrontArray { get; set; }
        public byte[] PassportBackArray { get; set; }

        /// <summary>
        /// Read from the signed-in user on each use, so calls made after ChangeEmailAddress
        /// succeeds send the new address.
        /// </summary>
        string Email => App.objMainUserViewModel.UserEmail;

        async Task<JObject> Post(string method, object args)
        {
            // The URL is BaseURL + "/api/" + method. A reply that is not a JSON object makes
            // JObject.Parse throw into the caller's catch, or on to its caller.
            return JObject.Parse(await ModCommon.PostWithJson(ModCommon.BaseURL + "/api/" + method, args));
        }

        void ShowMsg(string message)
        {
            WithdrawMsg = message;
            // A null or empty message hides the message area; a missing reply field casts to null
            // and so hides it.
            IsShowWithdrawMsg = !string.IsNullOrEmpty(message);
        }

        // ---- deposit ----

        public async Task GetCurrencyList()
        {
            try
            {
                var obj = await Post("GetCurrencyList", new { Email });
                // A reply without PayCurrencyList throws here; the error is logged and the old
                // list and wallet ID stay.
                PayCurrencyList = obj["PayCurrencyList"].ToObject<List<PayCurrencyData>>();
                AdminWalletID = (string)obj["AdminWalletID"];
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel GetCurrencyList " + ex.Message);
            }
        }

        // A deposit opens the gateway's page; while it is open a new one first asks to close it.
        public async Task GetDepositAmount()
        {
            try
            {
                // While a gateway page is open, nothing is posted. The close popup is shown
                // instead, and its PopupClose runs CloseDeposit, which allows deposits again.
                if (!IsAllowDeposit)
                {
                    var ObjClosePaymentGatewayPopup = new ClosePaymentGatewayPopup { IsPageOpen = true };
                    ObjClosePaymentGatewayPopup.PopupClose += CloseDeposit;
                    await PopupNavigation.Instance.PushAsync(ObjClosePaymentGatewayPopup, true);
                    return;
                }
                var obj = await Post("GetDepositAmount", new { Email, Amount = DepositAmount, PayCurrency = Selpay_currency, Gateway = PaymentGatewayType, IsFixedRate, IsFeePaidByUser });
                ShowMsg((string)obj["STATUS"]);
                // Only a non-empty URL opens the payment page and blocks further deposits. With no
                // URL, IsAllowDeposit stays true so the player can try again; the status shows in
                // both cases.
                if ((string)obj["URL"] is string url && url.Length > 0)
                {
                    IsAllowDeposit = false;
                    await PopupNavigation.Instance.PushAsync(new DepositWebView("DepositMoney", url) { IsPageOpen = true }, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel GetDepositAmount " + ex.Message);
            }
        }

        async Task CloseDeposit()
        {
            try
            {
                ShowMsg((string)(await Post("CloseDeposit", new { Email }))["STATUS"]);
                // This is reached only after a parsed reply. If the call fails, IsAllowDeposit
                // stays false, so the next deposit offers the close popup again.
                IsAllowDeposit = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel CloseDeposit " + ex.Message);
            }
        }

        public async Task GetRefrenceId()
        {
            try
            {
                var obj = await Post("GetRefrenceId", new { Email });
                // Status and reference are joined with a space: "OK" and "R1" show as "OK R1", and
                // a missing reference leaves "OK ".
                ShowMsg((string)obj["STATUS"] + " " + (string)obj["REFERENCE"]);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel GetRefrenceId " + ex.Message);
            }
        }

        // ---- withdraw ----

        public async Task OpenWithdrawBankList()
        {
            try
            {
                var obj = await Post("GetPlayerBanks", new { Email });
                var ObjBankList = new BankListForWithdrawPopup(obj["Banks"].ToObject<List<AllBanks>>());
                // Reset before each pick; the popup's DisableAcctNumFieldWithDraw turns the
                // account field off for banks where it should not be typed.
                IsEnableAccountNo = true;
                ObjBankList.DisableAcctNumFieldWithDraw += () => IsEnableAccountNo = false;
                ObjBankList.WithdrawBankMenuCommand += (ArrBank) =>
                {
                    // Entry 0 is the bank name, entry 1 its id, and the optional entry 2 the
                    // account number. Without it the account is cleared so a previous bank's
                    // number is not kept.
                    WithdrawBankName = ArrBank[0];
                    WithdrawBankID = ArrBank[1];
                    WithdrawAccountNo = ArrBank.Count > 2 ? ArrBank[2] : "";
                };
                await PopupNavigation.Instance.PushAsync(ObjBankList, true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel OpenWithdrawBankList " + ex.Message);
            }
        }

        // The saved account of the bank, as the JSON text "account|holder" ("" when none).
        public async Task<string> GetPlayerWithdrawAccountDetials(string BankName)
        {
            var obj = await Post("GetPlayerWithdrawAccountDetials", new { Email, BankName });
            // Serializing a string yields it as a quoted JSON string literal; a missing
            // AccountDetails field yields the text null. Errors reach the caller.
            return JsonConvert.SerializeObject((string)obj["AccountDetails"]);
        }

        public async Task GetCashOutAmount()
        {
            try
            {
                // A second request while one is under way returns silently; the flag is cleared
                // before the await so a repeated tap during the call is ignored.
                if (!IsAllowWithdraw)
                    return;
                IsAllowWithdraw = false;
                var obj = await Post("GetCashOutAmount", new { Email, Amount = WithdrawAmount, BankID = WithdrawBankID });
                // A missing ResultFlag throws and the catch re-enables withdrawals. On flag 1 the
                // flag stays false and the whole reply goes to the confirm handler.
                if ((int)obj["ResultFlag"] == 1)
                {
                    ShowWithdrawConfirm?.Invoke(obj.ToObject<WithdrawConditionsData>());
                    return;
                }
                // A refused amount shows the server's message and allows a new attempt.
                ShowMsg((string)obj["Message"]);
                IsAllowWithdraw = true;
            }
            catch (Exception ex)
            {
                IsAllowWithdraw = true;
                ModCommon.TraceLog("Error CashierViewModel GetCashOutAmount " + ex.Message);
            }
        }

        public async Task<TransactionResponse> WithdrwalAmountCurrencyConvert()
        {
            var obj = await Post("WithdrwalAmountCurrencyConvert", new { Email, Password, Amount = WithdrawAmount, BankID = WithdrawBankID, AccountNo = WithdrawAccountNo, WalletID = UserWalletID });
            // The wallet ID is stored on the signed-in user only when the withdrawal succeeded and
            // one was entered.
            if ((int)obj["ResultFlag"] == 1 && !string.IsNullOrWhiteSpace(UserWalletID))
                App.objMainUserViewModel.UserWalletID = UserWalletID;
            // Only a failed withdrawal re-enables withdrawing; after a success IsAllowWithdraw
            // stays false.
            if ((int)obj["ResultFlag"] != 1)
                IsAllowWithdraw = true;
            // This must run before the next line, since it is what sets IsPendingReqTransExists.
            await GetPendingWithdrawRequest();
            IsShowPendingWithdrawReqBtn = IsPendingReqTransExists;
            // The password is cleared after each completed attempt, so it has to be typed again.
            Password = "";
            return obj.ToObject<TransactionResponse>();
        }

        public async Task GetPendingWithdrawRequest()
        {
            var obj = await Post("GetPendingWithdrawRequest", new { Email });
            // An explicit JSON null means no pending request. A missing Pending field throws to
            // the caller.
            ObjPendingWithdrawTrans = obj["Pending"].Type == JTokenType.Null ? null : obj["Pending"].ToObject<PendingWithdrawTrans>();
            IsPendingReqTransExists = ObjPendingWithdrawTrans != null;
        }

        public async Task<TransactionResponse> CancelWithdrawRequest(string Reference)
        {
            // The reference is sent under the key REFERENCE and the reply is mapped to
            // TransactionResponse; errors reach the caller.
            return (await Post("CancelWithdrawRequest", new { Email, REFERENCE = Reference })).ToObject<TransactionResponse>();
        }

        // ---- transfer, history, dashboard, e-mail ----

        public async Task<TransactionResponse> SubmitPlayerToPlayerTransfer()
        {
            // Sends the recipient's name, the chip amount and the comment; errors reach the
            // caller.
            return (await Post("SubmitPlayerToPlayerTransfer", new { Email, ToPlayer = OpponentPlayerName, Chips = OpponentPlayerChips, Comments = TransferComments })).ToObject<TransactionResponse>();
        }

        // The player's transactions, newest first; null when there are none.
        public async Task<List<TransactionHistoryData>> ShowTransactionHistory()
        {
            var list = (await Post("ShowTransactionHistory", new { Email }))["History"].ToObject<List<TransactionHistoryData>>();
            // An empty list becomes null, so callers test for null rather than count; a missing
            // History field throws.
            return list.Count > 0 ? list : null;
        }

        public async Task<List<WithdrawData>> GetDashboardData()
        {
            // The reply's Items array is returned as is, possibly empty; errors reach the caller.
            return (await Post("GetDashboardData", new { Email }))["Items"].ToObject<List<WithdrawData>>();
        }

        public async Task ChangeEmailAddress()
        {
            try
            {
                var obj = await Post("ChangeEmailAddress", new { OldEmail = OldEmailId, NewEmail = NewEmailId, Password });
                ShowMsg((string)obj["STATUS"]);
                if ((int)obj["ResultFlag"] == 1)
                {
                    // The trimmed new address becomes both the user's e-mail and OldEmailId, so
                    // the form shows it as current and later posts use it.
                    App.objMainUserViewModel.UserEmail = OldEmailId = NewEmailId.Trim();
                    App.objMainUserViewModel.IsEmailVerified = (bool)obj["IsEmailVerified"];
                    // The inputs are cleared only on success; after a refusal they stay so the
                    // player can correct them.
                    NewEmailId = Password = "";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel ChangeEmailAddress " + ex.Message);
            }
        }

        // ---- KYC ----

        public async Task GetKYCStatus()
        {
            var obj = await Post("GetKYCStatus", new { Email });
            // Errors reach the caller, and the old status and note remain.
            KYCStatus = (string)obj["Status"];
            KYCNote = (string)obj["KYCNote"];
        }

        // Sends the chosen document's two images (with the PAN and Aadhar fields when given); true when the server took them.
        public async Task<bool> SaveKycDocument()
        {
            try
            {
                // The loader shows during the upload; the finally block hides it on every path,
                // exceptions included.
                IsShowLoadrPage = true;
                // ISNationalIdSelected chooses the pair: when true, Doc1 and Doc2 with the
                // national ID arrays; when false, Doc3 and Doc4 with the passport arrays. DocType
                // names the choice.
                var obj = await Post("SaveKycDocument", new
                {
                    Email, DocType = ISNationalIdSelected ? "NationalID" : "Passport",
                    FrontName = ISNationalIdSelected ? Doc1Path : Doc3Path, Front = ISNationalIdSelected ? NationalIdFrontArray : PassportFrontArray,
                    BackName = ISNationalIdSelected ? Doc2Path : Doc4Path, Back = ISNationalIdSelected ? NationalIdBackArray : PassportBackArray,
                    PANCardNumber, AdharCardNumber, PlayerFirstName, PlayerLastName
                });
                ShowMsg((string)obj["STATUS"]);
                // The old status is kept when the reply has no Status field.
                KYCStatus = (string)obj["Status"] ?? KYCStatus;
                // A missing ResultFlag throws, and the catch returns false.
                return (int)obj["ResultFlag"] == 1;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel SaveKycDocument " + ex.Message);
                return false;
            }
            finally
            {
                IsShowLoadrPage = false;
            }
        }

        // A bank of the player's in the bank pickers: the radio images show which one is chosen.
        public class AllBanks : BaseViewModel
        {
            /// <summary>
            /// Two radio images, where the first starts fully visible and the second hidden; the
            /// pickers swap these opacities to show which bank is chosen.
            /// </summary>
            double imageOpacity1 = 1, imageOpacity2;
            public double ImageOpacity1 { get => imageOpacity1; set => SetProperty(ref imageOpacity1, value); }
            public double ImageOpacity2 { get => imageOpacity2; set => SetProperty(ref imageOpacity2, value); }
            public string MyBankName { get; set; }
            public string BankID { get; set; }
            public int Index { get; set; }
        }
    }
}

/*
 * Runs the KYC upload popup against its own CashierViewModel. On open it asks the view model for
 * the KYC status; each document slot is filled from the gallery or cleared, and Submit asks the
 * view model to save. A picked image shows in its slot, and its bytes and file name go to the view
 * model (front to NationalIdFrontArray and Doc1Path, back to NationalIdBackArray and Doc2Path).
 * Closing, by the close button or after a successful save, removes the popup if it is still shown
 * and raises PopupClose.
 */
using System;
using System.IO;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using ZenraVel.NativeControls;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Cashier;
using ZenraVel.Views.CocossharpGameTable.POPUPPAGES;

namespace ZenraVel.Views.Cashier
{
    // The KYC popup: the PAN and Aadhar card images from the gallery, their numbers and the player's name; Submit sends them.
    // Closing it tells the cashier (PopupClose), whose KYC tab then shows the status anew.
    public partial class UploadKYCDocument
    {
        Grid MainGrid;
        Label lblKycPopup, LblSubmitButton, KycNote1;
        Image ImgClosePopup, KYCDocument1, KYCDocument2, SubmitButton;
        NativeEntry lblPanNo, lblAdharNo, txt_FirstName, txt_LastName;
        ActivityIndicator LoginPageLoder;
        CashierViewModel vm = new CashierViewModel();
        public event PopupCloseDelegate PopupClose;

        public UploadKYCDocument()
        {
            BindingContext = vm;
            InitializeComponent();
            // LoadNote is async void and not awaited, so the constructor returns before the status
            // arrives, and its failures are only logged.
            LoadNote();
        }

        async void LoadNote()
        {
            try
            {
                await vm.GetKYCStatus();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UploadKYCDocument LoadNote " + ex.Message);
            }
        }

        async void OnBtnClosePopup(object sender, EventArgs args)
        {
            // Checking the stack first lets this run twice, or after the popup is already gone,
            // without a second removal; PopupClose is raised either way.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this);
            PopupClose?.Invoke();
        }

        async void PickDocument(Image document, bool front)
        {
            try
            {
                await new ImageCropper
                {
                    Success = (imageFile) =>
                    {
                        document.Source = ImageSource.FromFile(imageFile);
                        // The whole file is read into bytes inside the Success callback, but only
                        // its file name goes into the path field.
                        if (front) { vm.NationalIdFrontArray = File.ReadAllBytes(imageFile); vm.Doc1Path = Path.GetFileName(imageFile); }
                        else { vm.NationalIdBackArray = File.ReadAllBytes(imageFile); vm.Doc2Path = Path.GetFileName(imageFile); }
                    }
                }.ShowGallary(this, null);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UploadKYCDocument PickDocument " + ex.Message);
            }
        }

        void OnImageClick(object sender, EventArgs args) => PickDocument(KYCDocument1, true);

        void OnKYCDocument2(object sender, EventArgs args) => PickDocument(KYCDocument2, false);

        void OnDelete1Click(object sender, EventArgs args)
        {
            // Resetting to the AddFiles image and nulling both fields leaves the slot as if
            // nothing had been picked.
            KYCDocument1.Source = "AddFiles";
            vm.NationalIdFrontArray = null;
            vm.Doc1Path = null;
        }

        void OnDelete2Click(object sender, EventArgs args)
        {
            KYCDocument2.Source = "AddFiles";
            vm.NationalIdBackArray = null;
            vm.Doc2Path = null;
        }

        async void OnSubmitButton(object sender, EventArgs args)
        {
            try
            {
                bool saved = await vm.SaveKycDocument();
                // The toast shows vm.WithdrawMsg whether or not the save worked; only a true
                // result closes the popup.
                CustomToast.ShortMessage(vm.WithdrawMsg);
                if (saved)
                    OnBtnClosePopup(sender, args);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UploadKYCDocument OnSubmitButton " + ex.Message);
            }
        }
    }
}

/*
 * Shows a popup holding either the deposit-note grid or the withdraw-note grid, chosen by the
 * caller's string, and closes itself from a button by popping the popup stack.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierDepositNotePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public CashierDepositNotePopup(string CallFrom)
        {
            InitializeComponent();
            // Any other CallFrom value leaves both grids as the XAML sets them.
            if (CallFrom == "CallFromDepositeNote")
            {
                NoteGrid.IsVisible = true;
                WithdrawNoteGrid.IsVisible = false;
            }
            else if (CallFrom == "CallFromWithdrawNote")
            {
                WithdrawNoteGrid.IsVisible = true;
                NoteGrid.IsVisible = false;
            }
        }        

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The pop is skipped when no popup is on the stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception)
            {
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false marks the back press as unhandled, so default back handling applies.
            return false;
        }
    }
}

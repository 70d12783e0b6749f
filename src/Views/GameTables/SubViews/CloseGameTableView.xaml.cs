/*
 * Confirmation view for closing a game table: tapping OK raises PopupCommand with the single
 * argument "CLOSETABLE" for its subscriber to act on, then hides itself through ClosePopup, with
 * errors logged rather than thrown.
 */
using System;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.CocossharpGameTable;
using POPUPPAGES = ZenraVel.Views.CocossharpGameTable.POPUPPAGES; // PopupCommandDelegate's namespace, as the event names it


namespace ZenraVel.Views.GameTables.SubViews {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloseGameTableView : ContentView {
        
        public event POPUPPAGES.PopupCommandDelegate PopupCommand;

        public CloseGameTableView() {
            this.InitializeComponent();
        }

        private void OnBtnOK(object sender, EventArgs args) {
            try
            {
                // With no subscriber the command is skipped but the view still hides.
                if (this.PopupCommand != null)
                    this.PopupCommand(new string[] { "CLOSETABLE" });
                // Reached only if the handler did not throw; otherwise the catch logs and the view
                // stays shown.
                ClosePopup();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error CloseGameTableView OnBtnClosePopup " + e.Message + e.StackTrace);
            }
        }


        public void ClosePopup()
        {
            try
            {
                // A 1 ms, single-step animation whose callback sets IsVisible to false.
                this.Animate("HIDECLOSEGAMETABLEVIEW", new Animation(delegate (double v)
                {
                    this.IsVisible = false;
                }, 0.0, 1.0, null, null), 1U, 1U, Easing.Linear, null, null);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error CloseGameTableView-ClosePopup " + e.Message);
            }
        }
    }
}

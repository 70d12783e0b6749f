/*
 * Shows a popup where a player picks how to pay for a tournament entry (cash, tourney chips, VIP
 * points or a ticket), then sends a registration command through the app's socket client. The
 * caller must assign tournamentInfo before the popup appears, because OnAppearing copies it into
 * the view model, starts loading registration status and tickets, and enables only the options the
 * player can afford. The chosen method is held in the opacities of paired buttons, where Btn2 at 1
 * means selected. SetTab and CheckRegistrationType turn that choice into the TournamentType code
 * that OnOK uses to build the command. Close, cancel, deposit and a sent registration each raise
 * TournyRegisterCommand and pop the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenraVel.Resources;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Tournament;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZenraVel.Resx;
using TouchEffect.EventArgs;
using Rg.Plugins.Popup.Extensions;
using Plugin.CurrentActivity;
using Android.OS;
using Android.Content.Res;
using ZenraVel.Models;
using ZenraVel.Views.Cashier;

namespace ZenraVel.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentRegistration : PopupPage
    {
        /// <summary>
        /// Serves as the binding context and holds the loaded registration status, ticket list,
        /// ticket name and note text shown by the page.
        /// </summary>
        private TournamentViewModel tvm;
        /// <summary>
        /// Must be set before the popup appears; OnAppearing reads it at once, and any exception
        /// there is logged by the catch, which leaves the rest of the setup undone.
        /// </summary>
        public TournamentInfo tournamentInfo;

        /// <summary>
        /// Payment code compared in OnOK: "R" for cash, "TC" for tourney chips, "VP" for VIP points
        /// and "TK" for a ticket. It stays null until SetTab or CheckRegistrationType assigns it.
        /// </summary>
        string TournamentType;
        /// <summary>
        /// Within this class it is only reset, in OnDisappearing.
        /// </summary>
        public bool IsPageOpen;
        /// <summary>
        /// Set true by GetTourTicketList once a first ticket number is found. Nothing in this class
        /// resets it, so an instance that is shown again keeps the earlier result.
        /// </summary>
        private bool IsTicketExists;

        /// <summary>
        /// Raised with no arguments before or after the popup closes, so the owner can react to the
        /// popup going away.
        /// </summary>
        public event RegisterCommandDelegate TournyRegisterCommand;

        /// <summary>
        /// The binding context is set before InitializeComponent so the XAML bindings resolve
        /// against tvm from the start.
        /// </summary>
        public TournamentRegistration()
        {
            tvm = new TournamentViewModel(0);
            BindingContext = tvm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
             
                tvm.GenericTicket = tournamentInfo.GenericTicket;
                tvm.SpecificTicket = tournamentInfo.SpecificTicket;
                // Convert.ToInt32 throws on a non-numeric id, and the catch then skips status,
                // payment options and tickets.
                tvm.TourID = Convert.ToInt32(tournamentInfo.Tournamentid);
                tvm.BuyIn = tournamentInfo.BuyIn;
                tvm.TourneyChips = tournamentInfo.TourneyChips;
                tvm.VipPoints = tournamentInfo.VipPoints;
                tvm.IsFreeRoll = tournamentInfo.IsFreeRoll;
                tvm.RegisterTicketNote = "";                

                // GetTourRegStatus is async void and is not awaited, so SetRegistrationList runs
                // before the status arrives. The playerRegStatus read by OnOK is only filled once
                // that call completes.
                GetTourRegStatus(tvm.TourID);
                // This runs before the ticket list loads, so IsTicketExists is usually still false
                // here and "No Ticket Found" is shown. GetTourTicketList later overwrites
                // TicketName with the first ticket and switches to the ticket tab.
                SetRegistrationList();

                if (tournamentInfo.AcceptTicket == "Y")
                {
                    GetTourTicketList();
                }
                else
                {
                    tvm.TicketName = "No Ticket Found";
                }


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnAppearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Because this is async void, the caller cannot wait for it; the try/catch is the only
        /// place its failures are handled.
        /// </summary>
        public async void GetTourRegStatus(long TourID)
        {
            try
            {              
                await tvm.GetTournamentRegStatus(TourID);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration GetTourRegStatus " + ex.Message.ToString());
            }
        }

        public async void GetTourTicketList()
        {
            try
            {
                
                // The result is kept on tvm so that OnTapSelectTicket can open the picker only
                // after a list has arrived.
                tvm.tourTickets = await tvm.TourTicketList();
                if (tvm.tourTickets != null)
                {
                    // The picker shows only TicketNo values, so OnOK later registers with the
                    // ticket text taken from the picker.
                    List<string> tourTicketList = tvm.tourTickets.Select(x => x.TicketNo).ToList();
                    if (tourTicketList.Count > 0)
                    {
                        TicketPicker.ItemsSource = tourTicketList;
                        // The first ticket is preselected, so the player can register with a
                        // ticket without opening the picker.
                        tvm.TicketName = tourTicketList[0];
                        // A null first ticket number leaves IsTicketExists false, and the block
                        // below then reports no ticket.
                        if (tvm.TicketName != null)
                        {
                            IsTicketExists = true;
                            SetTab("TICKETS");
                        }

                    }
                }
                // This covers a null list, an empty list and a null first ticket number alike.
                if (!IsTicketExists)
                {
                    tvm.TicketName = "No Ticket Found";
                    tvm.RegisterTicketNote = "You don't have any ticket for this tournament.";
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration GetTourTicketList " + ex.Message.ToString());
            }
        }


        private void SetRegistrationList()
        {
            try
            {
                // BuyIn is either "FREEROLL" or two amounts joined by '-', and the fee is their
                // sum. For example, "10-1" gives TourFeeTotal 11. A non-freeroll BuyIn without '-'
                // makes the [1] index throw, and the catch then skips every button setup below.
                if (tournamentInfo.BuyIn == "FREEROLL")
                {
                    tournamentInfo.BuyIn = "FREEROLL";
                }
                else
                {
                    tvm.TourFeeTotal = Convert.ToDouble(tournamentInfo.BuyIn.Split('-')[0]) + Convert.ToDouble(tournamentInfo.BuyIn.Split('-')[1]);
                }


                // On a freeroll the cash button is never enabled. Each affordable option calls
                // SetTab in turn, so the last one enabled stays selected: tickets win over VIP
                // points, and VIP points win over tourney chips.
                if (tvm.IsFreeRoll == "Y")
                {

                    if (tournamentInfo.IsAllowRegWithTournyChip == true && App.objMainUserViewModel.PlayerTourneyChips >= tournamentInfo.TourneyChips)
                    {
                        TourneyChipsBtn1.IsEnabled = true;
                        TourneyChipsBtn2.IsEnabled = true;
                        SetTab("TOURNEYCHIPS");
                        LblTournyChips.IsEnabled = true;
                        LblTournyChips.TextColor = Color.White;
                    }
                    if (tournamentInfo.IsAllowRegWithVIPPoints == true && App.objMainUserViewModel.VIPChips >= tournamentInfo.VipPoints)
                    {
                        VIPPointsBtn1.IsEnabled = true;
                        VIPPointsBtn2.IsEnabled = true;
                        SetTab("VIPPOINTS");
                        LblVIPPoints.IsEnabled = true;
                        LblVIPPoints.TextColor = Color.White;
                    }
                    if (tournamentInfo.AcceptTicket == "Y")
                    {
                        UseTicketsBtn1.IsEnabled = true;
                        UseTicketsBtn2.IsEnabled = true;
                        SetTab("TICKETS");
                        LblUseTickets.IsEnabled = true;
                        LblUseTickets.TextColor = Color.White;

                        PicketBtn.IsVisible = true;
                        LblTicketName.IsVisible = true;
                        IconSort.IsVisible = true;

                        if (!IsTicketExists)
                        {
                            tvm.TicketName = "No Ticket Found";
                            tvm.RegisterTicketNote = "You don't have any ticket for this tournament.";
                        }
                        else
                        {
                            tvm.TicketName = "Select Ticket";
                        }

                    }
                    // These opacities draw the cash pair as unselected. If no option above called
                    // SetTab, no pair is shown as selected and TournamentType stays null.
                    PayCashBtn1.Opacity = 1;
                    PayCashBtn2.Opacity = 0;


                }
                else
                {
                    // On a paid event, options are enabled without calling SetTab. Cash is marked
                    // as selected through its opacities only, and CheckRegistrationType later
                    // derives TournamentType from those opacities.
                    if (tournamentInfo.IsAllowRegWithTournyChip == true && App.objMainUserViewModel.PlayerTourneyChips >= tournamentInfo.TourneyChips)
                    {
                        TourneyChipsBtn1.IsEnabled = true;
                        TourneyChipsBtn2.IsEnabled = true;
                        LblTournyChips.IsEnabled = true;
                        LblTournyChips.TextColor = Color.White;
                    }
                    if (tournamentInfo.IsAllowRegWithVIPPoints == true && App.objMainUserViewModel.VIPChips >= tournamentInfo.VipPoints)
                    {
                        VIPPointsBtn1.IsEnabled = true;
                        VIPPointsBtn2.IsEnabled = true;
                        LblVIPPoints.IsEnabled = true;
                        LblVIPPoints.TextColor = Color.White;
                    }
                    // The balance is checked against the fee total; with a BuyIn of "10-1", a
                    // PlayerChip of 11 or more enables cash.
                    if (App.objMainUserViewModel.PlayerChip >= tvm.TourFeeTotal)
                    {
                        PayCashBtn1.IsEnabled = true;
                        PayCashBtn2.IsEnabled = true;
                        LblPayCash.IsEnabled = true;
                        PayCashBtn1.Opacity = 0;
                        PayCashBtn2.Opacity = 1;
                        LblPayCash.TextColor = Color.White;
                        tvm.RegisterTicketNote = "Do you wish to pay " + tournamentInfo.BuyIn + " for this event?";

                    }
                    else
                    {
                        tvm.RegisterTicketNote = "Not enough balance to register.";
                    }



                    // When tickets are accepted but none was found, the note set here replaces the
                    // cash note set just above.
                    if (tournamentInfo.AcceptTicket == "Y")
                    {
                        UseTicketsBtn1.IsEnabled = true;
                        UseTicketsBtn2.IsEnabled = true;
                        LblUseTickets.IsEnabled = true;
                        LblUseTickets.TextColor = Color.White;
                        PicketBtn.IsVisible = true;
                        LblTicketName.IsVisible = true;
                        IconSort.IsVisible = true;

                        if (!IsTicketExists)
                        {
                            tvm.TicketName = "No Ticket Found";
                            tvm.RegisterTicketNote = "You don't have any ticket for this tournament.";
                        }
                        else
                        {
                            tvm.TicketName = "Select Ticket";
                        }

                    }

                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration SetRegistrationList " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Each of these four handlers only switches the selection through SetTab; whether it can
        /// be tapped depends on the IsEnabled flags set in SetRegistrationList.
        /// </summary>
        public void OnPayCash(object sender, EventArgs args)
        {
            try
            {
                SetTab("CASH");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayCash " + ex.Message.ToString());
            }
        }

        public void OnPayTourneyChips(object sender, EventArgs args)
        {
            try
            {
                SetTab("TOURNEYCHIPS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayTourneyChips " + ex.Message.ToString());
            }
        }

        public void OnPayVIPPoints(object sender, EventArgs args)
        {
            try
            {
                SetTab("VIPPOINTS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayVIPPoints " + ex.Message.ToString());
            }
        }

        public void OnUseTickets(object sender, EventArgs args)
        {
            try
            {
                SetTab("TICKETS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnUseTickets " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The picker opens only once a ticket list has arrived. A non-null empty list still opens
        /// it, with no items in it.
        /// </summary>
        public void OnTapSelectTicket(object sender, EventArgs args)
        {
            try
            {
                if (tvm.tourTickets != null)
                {
                    TicketPicker.Focus();
                    TicketPicker.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnTapSelectTicket " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Each option has a pair of buttons where Btn1 at opacity 1 is the unselected look and
        /// Btn2 at opacity 1 is the selected look. Every known case leaves exactly one Btn2 at 1
        /// and sets the matching TournamentType; an unknown string changes nothing. The TICKETS
        /// case sets a note only when a ticket exists, otherwise the previous note stays.
        /// </summary>
        private void SetTab(string RegisterOn)
        {
            try
            {
                switch (RegisterOn)
                {
                    case "CASH":
                        PayCashBtn1.Opacity = 0;
                        PayCashBtn2.Opacity = 1;
                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;
                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;
                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;
                        TournamentType = "R";
                        tvm.RegisterTicketNote = "Do you wish to pay " + tournamentInfo.BuyIn + " for this event?";
                        break;
                    case "TOURNEYCHIPS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;
                        TourneyChipsBtn1.Opacity = 0;
                        TourneyChipsBtn2.Opacity = 1;
                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;
                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;
                        TournamentType = "TC";
                        tvm.RegisterTicketNote = "Do you wish to pay by Tournament chips " + tournamentInfo.TourneyChips.ToString() + " for this event?";
                        break;
                    case "VIPPOINTS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;
                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;
                        VIPPointsBtn1.Opacity = 0;
                        VIPPointsBtn2.Opacity = 1;
                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;
                        TournamentType = "VP";
                        tvm.RegisterTicketNote = "Do you wish to pay by VIP Points " + tournamentInfo.VipPoints.ToString() + " for this event?";
                        break;
                    case "TICKETS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;
                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;
                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;
                        UseTicketsBtn1.Opacity = 0;
                        UseTicketsBtn2.Opacity = 1;
                        TournamentType = "TK";
                        if (IsTicketExists)
                        {
                            tvm.RegisterTicketNote = "Congratulations!!! You already have a ticket for this tournament.";
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration SetTab " + ex.Message.ToString());
            }
        }



        /// <summary>
        /// The event is raised before the pop starts, and ClosePopup is not awaited.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            TournyRegisterCommand?.Invoke();
            ClosePopup();
        }

        /// <summary>
        /// Derives TournamentType from whichever Btn2 is at opacity 1, checking cash, chips, VIP
        /// points and tickets in that order. This is needed because the paid-event setup marks cash
        /// as selected without calling SetTab. If no Btn2 is at 1, the previous value, possibly
        /// null, is kept.
        /// </summary>
        public void CheckRegistrationType()
        {
            if (PayCashBtn2.Opacity == 1)
            {
                TournamentType = "R";
                return;
            }
            if (TourneyChipsBtn2.Opacity == 1)
            {
                TournamentType = "TC";
                return;
            }
            if (VIPPointsBtn2.Opacity == 1)
            {
                TournamentType = "VP";
                return;
            }
            if (UseTicketsBtn2.Opacity == 1)
            {
                TournamentType = "TK";
                return;
            }
        }

        private void OnOK(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The type is recomputed first so that a cash selection made only through
                // opacities still yields "R".
                CheckRegistrationType();
                // REGALWD must be "Y" to register; any other value shows the already-registered
                // toast. This depends on GetTourRegStatus having filled playerRegStatus.
                if (tvm.playerRegStatus.REGALWD == "Y")
                {
                    string command = string.Empty;
                    // A zero MinLimit with WithOutTicket "true" takes this path whatever option is
                    // selected, sending "FREEROLLTICKET" in the ticket field with source "O".
                    if (Convert.ToDouble(tvm.playerRegStatus.MinLimit) == 0 && tvm.WithOutTicket == "true")
                    {
                        // The command fields are tab-separated and end in a newline: command name,
                        // tour id, email, ticket field, "R", IP address, payment source and
                        // device.
                        command = "REGISTERPLAYER\t" + tvm.TourID + "\t" + App.objMainUserViewModel.UserEmail + "\t" + "FREEROLLTICKET" + "\t" + "R" + "\t" + ModCommon.MyIPAddress + "\t" + "O" + "\t" + ModCommon.CurrentDevice + "\n";
                    }
                    else if (Convert.ToDouble(tvm.playerRegStatus.MinLimit) >= 0 && TournamentType == "R" && App.objMainUserViewModel.PlayerChip >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        // Cash registration leaves the ticket field empty, which gives two tabs in
                        // a row, and uses source "RM". The balance is checked against MinLimit,
                        // not against TourFeeTotal.
                        command = "REGISTERPLAYER" + "\t" + tvm.TourID + "\t" + App.objMainUserViewModel.UserEmail + "\t" + "\t" + "R" + "\t" + ModCommon.MyIPAddress + "\t" + "RM" + "\t" + ModCommon.CurrentDevice + "\n";
                    }
                    else if (TournamentType == "TC" && App.objMainUserViewModel.PlayerTourneyChips >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        command = "REGISTERPLAYER" + "\t" + tvm.TourID + "\t" + App.objMainUserViewModel.UserEmail + "\t" + "\t" + "R" + "\t" + ModCommon.MyIPAddress + "\t" + "TC" + "\t" + ModCommon.CurrentDevice + "\n";
                    }
                    else if (TournamentType == "VP" && App.objMainUserViewModel.VIPChips >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        command = "REGISTERPLAYER" + "\t" + tvm.TourID + "\t" + App.objMainUserViewModel.UserEmail + "\t" + "\t" + "R" + "\t" + ModCommon.MyIPAddress + "\t" + "VP" + "\t" + ModCommon.CurrentDevice + "\n";
                    }
                    else if (TournamentType == "TK" && tvm.TicketName != "Select Ticket" && tvm.TicketName != "No Ticket Found" && !string.IsNullOrEmpty(tvm.TicketName))
                    {
                        // Only the text before the first '|' is sent, trimmed. For example, "T123
                        // | Main" sends "T123", and a name without '|' is sent whole.
                        var txtTicket = tvm.TicketName.Split('|')[0].ToString().Trim();                     
                        command = "REGISTERPLAYER" + "\t" + tvm.TourID + "\t" + App.objMainUserViewModel.UserEmail + "\t" + txtTicket + "\t" + "R" + "\t" + ModCommon.MyIPAddress + "\t" + "TK" + "\t" + ModCommon.CurrentDevice + "\n";
                    }

                    // An empty command means no branch above matched, and the else block picks a
                    // toast that explains why.
                    if (!string.IsNullOrWhiteSpace(command))
                    {
                        // If SendCommand is null, nothing is sent, no toast is shown and the popup
                        // stays open.
                        if (App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                        {
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(command);
                            // CREDITINFO is sent right after the registration command on the same
                            // client.
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));
                            // The owner is notified and the popup closed right after sending,
                            // without waiting for any reply from the server.
                            TournyRegisterCommand?.Invoke();
                            ClosePopup();

                        }
                    }
                    else
                    {
                        // The toast is chosen by checking the failed conditions again. The final
                        // branch covers both a cash shortfall and the case where no type is
                        // selected.
                        if (TournamentType == "TK" && (string.IsNullOrEmpty(tvm.TicketName) || tvm.TicketName == "Select Ticket" || tvm.TicketName == "No Ticket Found"))
                        {
                            CustomToast.ShortMessage("You don't have any ticket for this tournament");
                        }
                        else if (TournamentType == "TC" && App.objMainUserViewModel.PlayerTourneyChips < Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                        {
                            CustomToast.ShortMessage("Not enough tourney chips to register");
                        }
                        else if (TournamentType == "VP" && App.objMainUserViewModel.VIPChips < Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                        {
                            CustomToast.ShortMessage("Not enough VIP points to register");
                        }
                        else
                        {
                            CustomToast.ShortMessage("Not Enough Balance to register");
                        }
                    }
                }
                else
                {
                    CustomToast.ShortMessage("You are already Registered for this tournament");
                }


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnOK " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Same exit path as the close button: notify the owner, then pop the popup.
        /// </summary>
        private void OnBtnCancel(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                TournyRegisterCommand?.Invoke();
                ClosePopup();

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnCancel " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The cashier page is pushed later on the main thread, while the popup is closed and the
        /// owner notified right away without waiting for that push.
        /// </summary>
        private void OnBtnDepositClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {                    
                    try
                    {
                        // This check stops a second cashier page from being stacked when one is
                        // already the top modal page.
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                        {
                            // The cashier page opens with the back button shown.
                            App.objMainUserViewModel.isBackBtnVisible = true;
                            Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                        }
                    }
                    catch (Exception)
                    {

                    }
                });
                ClosePopup();
                TournyRegisterCommand?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnDeposit " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// SelectedIndex is -1 when the selection is cleared, which the guard ignores. After a real
        /// pick, the picker is hidden again and the chosen text becomes the ticket OnOK uses.
        /// </summary>
        private void TicketPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (TicketPicker.SelectedIndex >= 0)
                {
                    tvm.TicketName = TicketPicker.Items[TicketPicker.SelectedIndex];
                    TicketPicker.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration TicketPicker_SelectedIndexChanged " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The count check stops PopAsync from being called on an empty popup stack. Because this
        /// is async void, callers continue before the pop finishes.
        /// </summary>
        public async void ClosePopup()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync();
            }
        }

        /// <summary>
        /// Returning false leaves the default back handling in place, so the owner is notified and
        /// the popup then closes the usual way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            TournyRegisterCommand?.Invoke();
            return false;
        }

        /// <summary>
        /// Only the open flag is cleared here; the event is not raised, because the exit paths
        /// above have already raised it.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}

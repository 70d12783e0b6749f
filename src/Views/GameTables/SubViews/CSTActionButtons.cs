/*
 * Holds the table's turn controls. CSTActionButtons builds four buttons in columns 0 to 3 and
 * forwards their clicks through OnButtonClickEvent. On MOVEPLAYERACTION it relabels the buttons
 * and sets their amounts from the command's fields, and SetBetRaiseValue keeps the bet bar inside
 * the bounds that command set. CSTPrePlayButton keeps at most one of three advance choices
 * checked, records it in PrePlayAction and updates the labels on PREPLAY. Both controls ignore
 * every command but their own and their hide command, and they log parse failures instead of
 * throwing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Views.GameTables.SubViews
{
    public delegate void OnBetbarValueChangeDelegate(string ActionType, float ActionValue);

    // My turn's buttons: fold, check or call, bet or raise, all-in, with their amounts (MOVEPLAYERACTION; HIDECONTROL hides them).
    public class CSTActionButtons : Grid
    {
        public event ButtonClickDelegate OnButtonClickEvent;
        public CSTCustomActButton btnFold, btnCheckCall, btnBetRaise, btnAllIn;
        public string ActionType = "";
        public double MinRaise, MaxRaise;

        public CSTActionButtons()
        {
            ColumnSpacing = 4;
            btnFold = AddButton("Fold", "FOLD", "ActionBtn_Red", 0);
            btnCheckCall = AddButton("Check", "CHECK", "ActionBtn_Green", 1);
            btnBetRaise = AddButton("Bet", "BET", "ActionBtn_Green", 2);
            btnAllIn = AddButton("All In", "ALLIN", "ActionBtn_Blue", 3);
        }

        CSTCustomActButton AddButton(string Text, string Type, string Image, int Column)
        {
            var ObjButton = new CSTCustomActButton { ButtonText = Text, ButtonType = Type, ImageSource = Image, WidthRequest = 80, HeightRequest = 42 };
            // Each button's click is re-raised through this control's event, so listeners
            // subscribe once here rather than once per button.
            ObjButton.OnButtonClickClicked += (obj1, obj2) => OnButtonClickEvent?.Invoke(obj1, obj2);
            SetColumn(ObjButton, Column);
            Children.Add(ObjButton);
            return ObjButton;
        }

        // MOVEPLAYERACTION: [1] the legal actions (F fold, K check, L call, B bet, R raise), [2] the amounts (call first, then the
        // least and the most a bet or raise may be), [6] my chips (bet included): the all-in.
        public Task NotifyPlayerControl(CmdEventArgs e)
        {
            try
            {
                if (e.command == "HIDECONTROL")
                    IsVisible = false;
                if (e.command != "MOVEPLAYERACTION")
                    return Task.CompletedTask;
                string[] d = e.objCommandDetails;
                ActionType = d[1];
                // For example, [1] "FLR" with [2] "20,40,500" gives Call 20 and Raise from 40 to
                // 500. [1] "FKB" with [2] "10,300" gives Check (value 0) and Bet from 10 to 300.
                // [1] "FL" with [2] "20" hides Bet/Raise, with MinRaise 0 and MaxRaise 20.
                double[] Values = d[2].Split(',').Select(v => Convert.ToDouble(v, CultureInfo.InvariantCulture)).ToArray();
                bool IsCall = ActionType.Contains("L");
                btnCheckCall.ButtonText = IsCall ? "Call" : "Check";
                btnCheckCall.ButtonType = IsCall ? "CALL" : "CHECK";
                btnCheckCall.ButtonValue = IsCall ? Values[0] : 0;
                // With a call the first amount is the call, so a bet or raise needs at least two
                // amounts; without a call, one amount is enough.
                btnBetRaise.IsVisible = Values.Length > (IsCall ? 1 : 0);
                btnBetRaise.ButtonText = ActionType.Contains("B") ? "Bet" : "Raise";
                btnBetRaise.ButtonType = ActionType.Contains("B") ? "BET" : "RAISE";
                MinRaise = btnBetRaise.IsVisible ? Values[IsCall ? 1 : 0] : 0;
                // MaxRaise is always the last amount, even when the bet button is hidden.
                MaxRaise = Values.Last();
                btnBetRaise.ButtonValue = MinRaise;
                btnAllIn.ButtonValue = Convert.ToDouble(d[6], CultureInfo.InvariantCulture);
                IsVisible = true;
            }
            catch (Exception ex)
            {
                // A field that is missing or doesn't parse lands here; the assignments after it
                // are skipped and IsVisible stays as it was.
                ModCommon.TraceLog("Error CSTActionButtons NotifyPlayerControl " + ex.Message);
            }
            return Task.CompletedTask;
        }

        // The bet bar sets the bet or raise amount, within what the server allows.
        public void SetBetRaiseValue(double Value)
        {
            // The value is clamped first, then rounded to cents: with bounds 40 to 500, 25 becomes
            // 40, 612 becomes 500 and 123.456 becomes 123.46.
            btnBetRaise.ButtonValue = Math.Round(Math.Max(MinRaise, Math.Min(MaxRaise, Value)), 2);
        }
    }

    // Before my turn: the choice to act at once when the turn comes (PREPLAY [0] the amount to call, [1] all my chips;
    // HIDEPREPLAY hides it). One choice at a time; the table reads PrePlayAction when MOVEPLAYERACTION gives me the turn.
    public class CSTPrePlayButton : StackLayout
    {
        public CSTCheckBox chkCheckFold, chkCheckCall, chkCallAny;
        public string PrePlayAction = "";
        public double PrePlayAmount;

        public CSTPrePlayButton()
        {
            Orientation = StackOrientation.Horizontal;
            chkCheckFold = AddCheckBox("CHECKFOLD");
            chkCheckCall = AddCheckBox("CHECKCALL");
            chkCallAny = AddCheckBox("CALLANY");
        }

        CSTCheckBox AddCheckBox(string Id)
        {
            var ObjCheck = new CSTCheckBox { CheckID = Id, StyleId = "chk" + Id };
            ObjCheck.OnCheckedChanged += (CheckId, IsChecked) =>
            {
                // Checking a box records its id and unchecks the other two; unchecking it records
                // no action.
                PrePlayAction = IsChecked ? CheckId : "";
                foreach (var ObjOther in new[] { chkCheckFold, chkCheckCall, chkCallAny }.Where(c => c != ObjCheck))
                    ObjOther.IsChecked = false;
            };
            Children.Add(ObjCheck);
            return ObjCheck;
        }

        public Task NotifyPlayerControl(CmdEventArgs e)
        {
            try
            {
                if (e.command == "HIDEPREPLAY")
                    IsVisible = false;
                if (e.command != "PREPLAY")
                    return Task.CompletedTask;
                double CallAmount = Convert.ToDouble(e.objCommandDetails[0], CultureInfo.InvariantCulture);
                // A CHECKCALL choice made for one amount is dropped when the amount changes:
                // chosen at Call 20, it is unchecked by a PREPLAY of 40. CHECKFOLD and CALLANY are
                // kept.
                if (CallAmount != PrePlayAmount && PrePlayAction == "CHECKCALL")
                {
                    chkCheckCall.IsChecked = false;
                    PrePlayAction = "";
                }
                PrePlayAmount = CallAmount;
                // With nothing to call, the labels read Check/Fold and Check; with 20 to call,
                // they read Fold and Call 20.
                chkCheckFold.CheckText = CallAmount > 0 ? "Fold" : "Check/Fold";
                chkCheckCall.CheckText = CallAmount > 0 ? "Call " + CallAmount.ToString("0.##", CultureInfo.InvariantCulture) : "Check";
                chkCallAny.CheckText = "Call Any";
                IsVisible = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTPrePlayButton NotifyPlayerControl " + ex.Message);
            }
            return Task.CompletedTask;
        }

        public void ClearPrePlay()
        {
            PrePlayAction = "";
            foreach (var ObjCheck in new[] { chkCheckFold, chkCheckCall, chkCallAny })
                ObjCheck.IsChecked = false;
        }
    }
}

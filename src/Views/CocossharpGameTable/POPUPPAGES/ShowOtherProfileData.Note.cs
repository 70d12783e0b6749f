/*
 * Drives a table popup about another player. On appearing it copies his name, id and image into
 * the view model, loads his saved note, marks the matching colour tick, fills the emoji list and
 * then fetches his table profile. Each change to the note, by a colour tap or the mute box, is
 * written at once to the stored notes, and leaving the page writes it again. Choosing an emoji
 * raises PopupCommand for the opener and closes the popup.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.GameTables;

namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
    // The opener's player (name, user id, avatar, seat), the note kept on him (colour, tag text, mute), the report and the emojis.
    public partial class ShowOtherProfileData
    {
        GameTablePopupViewModel vm = new GameTablePopupViewModel();
        bool IsExists;
        public string PlayerName, PlayerImage;
        /// <summary>
        /// objEmoji and PlayerSeat are sent as fields of the EMOJI command when an emoji is chosen.
        /// </summary>
        public int PlayerID, objEmoji, PlayerSeat;
        public event PopupCommandDelegate PopupCommand;

        static string ApplicationId() => Environment.MachineName; // the device's name

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                BindingContext = vm;
                vm.lblUserName = PlayerName;
                vm.lblUserId = PlayerID;
                vm.PlayerImageURL = PlayerImage;
                // The note must be loaded before ShowNoteColor, which reads NoteColorCode to place
                // the tick.
                await GetPlayerCodeData();
                ShowNoteColor();
                EmojiItemList.FlowItemsSource = AnimationCLS.objOwnEmojiSpriteBtn.ToList();
                await vm.GetProfileDataOnTable(PlayerID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData OnAppearing " + ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            SavePlayerNote();
        }

        /// <summary>
        /// Each of the six swatches passes its own view-model colour to the same toggle.
        /// </summary>
        void FirstTap(object sender, EventArgs e) => SetNoteColor(vm.FNoteColor);
        void SecondTap(object sender, EventArgs e) => SetNoteColor(vm.SNoteColor);
        void ThirdTap(object sender, EventArgs e) => SetNoteColor(vm.TNoteColor);
        void FourthTap(object sender, EventArgs e) => SetNoteColor(vm.FourNoteColor);
        void FifthTap(object sender, EventArgs e) => SetNoteColor(vm.FifthNoteColor);
        void SixthTap(object sender, EventArgs e) => SetNoteColor(vm.SixNoteColor);

        // A colour tags the player; tapping his colour again takes the tag off.
        void SetNoteColor(Color NoteColor)
        {
            // Tapping the colour already set clears the code and makes PlayerCodeColor
            // transparent; any other colour replaces it. Tapping the first swatch twice therefore
            // sets its hex and then removes it.
            vm.NoteColorCode = vm.NoteColorCode == NoteColor.ToHex() ? "" : NoteColor.ToHex();
            vm.PlayerCodeColor = vm.NoteColorCode == "" ? Color.Transparent : NoteColor;
            ShowNoteColor();
            SavePlayerNote();
        }

        void ShowNoteColor()
        {
            // Colours and ticks pair by index, so only the tick whose colour's hex equals the
            // stored code is shown.
            var Colors = new[] { vm.FNoteColor, vm.SNoteColor, vm.TNoteColor, vm.FourNoteColor, vm.FifthNoteColor, vm.SixNoteColor };
            var Ticks = new[] { Tick1, Tick2, Tick3, Tick4, Tick5, Tick6 };
            for (int i = 0; i < Ticks.Length; i++)
                Ticks[i].Opacity = Colors[i].ToHex() == vm.NoteColorCode ? 1 : 0;
        }

        void SavePlayerNote()
        {
            try
            {
                // The note is keyed by user id and overwrites any earlier one for that player;
                // null colour or tag text is stored as an empty string.
                SettingsImplementationChanges.ObjPlayerNote[vm.lblUserId] = new PlayerNoteDetails { PlayerColorCode = vm.NoteColorCode ?? "", IsMutePlayer = vm.IsPlayerMute, PlayerTagText = vm.TagText ?? "" };
                // The whole notes dictionary is serialized into the setting on every save, not
                // just this player's entry.
                SettingsImplementationChanges.PlayerNotes = Newtonsoft.Json.JsonConvert.SerializeObject(SettingsImplementationChanges.ObjPlayerNote);
                IsExists = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData SavePlayerNote " + ex.Message);
            }
        }

        void CSTCheckBox_OnCheckedChanged(string CheckID, bool IsChecked)
        {
            vm.IsPlayerMute = IsChecked;
            SavePlayerNote();
        }

        async void OnReportAbuse(object sender, EventArgs e)
        {
            try
            {
                string Message = await vm.ReportPlayer();
                // A null result from the report call shows a fixed failure message instead.
                CustomToast.ShortMessage(Message ?? "The report was not sent");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData OnReportAbuse " + ex.Message);
            }
        }

        // An emoji flies from my seat to his.
        async void Handle_EmojiItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                dynamic emojiItem = e.Item;
                // After the EMOJI word come objEmoji, the tapped item's Key and this player's
                // seat, all as text.
                PopupCommand?.Invoke(new string[] { "EMOJI", Convert.ToString(objEmoji), Convert.ToString(emojiItem.Key), Convert.ToString(PlayerSeat) });
                OnBtnClosePopup(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData Handle_EmojiItemTapped " + ex.Message);
            }
        }

        sealed class EmojiTemplateLoader
        {
            public object[] parentValues;
            public ShowOtherProfileData root;
            /// <summary>
            /// root must be set first, because the item template comes from the page.
            /// </summary>
            public object LoadDataTemplate() => root.CreateEmojiItemTemplate().CreateContent();
        }

        public void Dispose()
        {
            // Drops every subscriber, so the opener's handler is no longer held by this popup's
            // event.
            PopupCommand = null;
        }
    }
}

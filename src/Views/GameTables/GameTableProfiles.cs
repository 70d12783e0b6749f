/*
 * Opens the profile popups for the player's own seat and for another player's seat, and flies the
 * emojis from EMOJI commands from one seat to another. Both profile popups send their commands
 * through SendTableCommand. The own profile is kept to one popup by its page's IsPageOpen flag,
 * the other by the shared PopUpCLS.IsPopup flag, which that popup's Disappearing handler clears.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.CocossharpGameTable.POPUPPAGES;

namespace ZenraVel.Views.GameTables
{
    // The players' profiles at the table (mine from the slide menu's STATS, another's from his seat) and the emojis thrown at the seats.
    public partial class GameTable
    {
        /// <summary>
        /// Kept across calls so a second STATS tap can see whether the last own profile popup is
        /// still open.
        /// </summary>
        ShowOwnProfileData ObjShowOwnProfileData;
        ShowOtherProfileData ObjShowOtherProfileData;

        public async void OpenOwnProfile()
        {
            try
            {
                if (ObjShowOwnProfileData != null && ObjShowOwnProfileData.IsPageOpen)
                    return;
                // The player's own seat number goes in objEmoji.
                ObjShowOwnProfileData = new ShowOwnProfileData { PlayerName = App.objMainUserViewModel.UserName, PlayerID = App.objMainUserViewModel.UserId, objEmoji = objGameTablesViewModel.MySeatNo, IsPageOpen = true };
                ObjShowOwnProfileData.PopupCommand += SendTableCommand;
                await PopupNavigation.Instance.PushAsync(ObjShowOwnProfileData);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable OpenOwnProfile " + ex.Message);
            }
        }

        async void OpenOtherProfile(int SeatNo)
        {
            try
            {
                // PopUpCLS.IsPopup is shared beyond this page; it is set only after the seat's
                // player is read, and the Disappearing handler below clears it.
                if (PopUpCLS.IsPopup)
                    return;
                var ObjPlayer = GetPlayerComponent(SeatNo);
                PopUpCLS.IsPopup = true;
                // objEmoji carries the viewer's own seat, PlayerSeat the tapped one.
                ObjShowOtherProfileData = new ShowOtherProfileData { PlayerName = ObjPlayer.PlayerDisplayName, PlayerID = ObjPlayer.PlayerId, PlayerImage = ObjPlayer.PlayerImageURL, PlayerSeat = SeatNo, objEmoji = objGameTablesViewModel.MySeatNo };
                ObjShowOtherProfileData.PopupCommand += SendTableCommand;
                ObjShowOtherProfileData.Disappearing += (s, e) => PopUpCLS.IsPopup = false;
                await PopupNavigation.Instance.PushAsync(ObjShowOtherProfileData);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable OpenOtherProfile " + ex.Message);
            }
        }

        // EMOJI: [0] the thrower's seat, [1] the emoji, [2] the target seat or ISOWNEMOJI (his own); it flies there and shows a while.
        async Task EmojiCommand_UpdateGameTable(CmdEventArgs e)
        {
            try
            {
                // Any other command, or an emoji key missing from objOwnEmojiSpriteBtn, is
                // ignored.
                if (e.command != "EMOJI" || !AnimationCLS.objOwnEmojiSpriteBtn.TryGetValue(e.objCommandDetails[1], out var ObjEmoji))
                    return;
                int From = Convert.ToInt32(e.objCommandDetails[0]);
                int To = e.objCommandDetails[2] == "ISOWNEMOJI" ? From : Convert.ToInt32(e.objCommandDetails[2]);
                var Seats = new View[] { Player1, Player2, Player3, Player4, Player5, Player6, Player7, Player8, Player9, Player10 };
                // Seats run 1 to 10, so the index is the seat minus 1; a seat outside that range
                // throws and is logged below. E.g. fields 3, a key, 7: EmojiMover7 starts at
                // Player3's translation and slides to Player7's in 500 ms; with ISOWNEMOJI it
                // starts and ends at seat 3.
                var Mover = new[] { EmojiMover1, EmojiMover2, EmojiMover3, EmojiMover4, EmojiMover5, EmojiMover6, EmojiMover7, EmojiMover8, EmojiMover9, EmojiMover10 }[To - 1];
                Mover.Source = ObjEmoji;
                Mover.TranslationX = Seats[From - 1].TranslationX;
                Mover.TranslationY = Seats[From - 1].TranslationY;
                Mover.IsVisible = true;
                await Mover.TranslateTo(Seats[To - 1].TranslationX, Seats[To - 1].TranslationY, 500);
                // The callback returns the assignment's value, false, so the timer fires once and
                // hides the mover 3 seconds after it arrives.
                Device.StartTimer(TimeSpan.FromSeconds(3), () => Mover.IsVisible = false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable EmojiCommand " + ex.Message);
            }
        }
    }
}

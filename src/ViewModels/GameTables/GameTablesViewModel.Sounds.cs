/*
 * Picks sound effects from the table's incoming commands and plays each one only when its setting
 * is on. Between calls, PlayTableSounds remembers the last dealer value, the board card count, the
 * main pot and a pending callout, so it must see the commands in the order they arrive. A callout
 * or a fold is stored first. Its sound plays on the next SETDETAILS line for the same seat, and
 * then the callout is cleared.
 */
using System;
using System.Globalization;
using ZenraVel.UtilityClasses;

namespace ZenraVel.ViewModels.GameTables
{
    // The table's sounds, each only while the sound settings leave it on: the shuffle when the dealer button moves (a new hand), a board card dealt,
    // chips gathered into the pot, my turn offered and ended, and a player's check, bet, raise, fold or all-in (CALLOUT/HIDECARDSFOLD, then his seat's line).
    public partial class GameTablesViewModel
    {
        string SoundDealer;
        int SoundBoardCount;
        double SoundPot;
        string[] SoundCallout;

        void PlayTableSounds(string command, string[] d)
        {
            if (command == "SETDETAILS" && d[5] == "true" && d[0] != SoundDealer)
            {
                SoundDealer = d[0];
                PlaySoundIfOn("CARDSHUFF");
            }
            // The old count is read before the assignment stores the new one, so the sound plays
            // only when cards are added. A change from 3 to 4 plays it; a change from 5 to 0 for a
            // new hand resets the count silently.
            if (command == "TABLECARDS" && SoundBoardCount < (SoundBoardCount = d[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length))
                PlaySoundIfOn("DEALCARD");
            // The same read-then-store pattern applies here: the pot sound plays only when the pot
            // rises.
            if (command == "MAINPOT" && SoundPot < (SoundPot = Convert.ToDouble(d[1], CultureInfo.InvariantCulture)))
                PlaySoundIfOn("POT");
            if (command == "MOVEPLAYERACTION")
                PlaySoundIfOn("YOURTURN", d[0] == MySeatNo.ToString());
            if (command == "CALLOUT" || command == "HIDECARDSFOLD")
                SoundCallout = new[] { d[0], command == "CALLOUT" ? d[1].Split(' ')[0] : "folds" };
            // SETDETAILS lines for other seats leave the pending callout in place.
            if (command != "SETDETAILS" || SoundCallout?[0] != d[0])
                return;
            PlaySoundIfOn("ENDTURN", d[0] == MySeatNo.ToString());
            // A non-fold action whose seat line shows zero in field 3 counts as all-in, and the
            // all-in sound replaces the action's own sound.
            bool allIn = SoundCallout[1] != "folds" && Convert.ToDouble(d[3], CultureInfo.InvariantCulture) == 0;
            // Any word other than checks, bets, raises and folds maps to an empty id, which the
            // switch below treats as off.
            PlaySoundIfOn(allIn ? "ALLIN" : SoundCallout[1] == "checks" ? "CHECK" : SoundCallout[1] == "bets" ? "BET" : SoundCallout[1] == "raises" ? "RAISE" : SoundCallout[1] == "folds" ? "FOLD" : "");
            SoundCallout = null;
        }

        static void PlaySoundIfOn(string soundId, bool when = true)
        {
            try
            {
                // Each id maps to its own settings flag, and unknown ids give false. A failure
                // while reading the settings or playing a sound is logged rather than thrown, so
                // it does not interrupt the command handler.
                bool on = soundId switch
                {
                    "ENDTURN" => SettingsImplementationChanges.IsTurnEnd, "CARDSHUFF" => SettingsImplementationChanges.IsCardShuffle,
                    "YOURTURN" => SettingsImplementationChanges.IsYourTurn, "POT" => SettingsImplementationChanges.IsChipMove,
                    "DEALCARD" => SettingsImplementationChanges.IsCardDeal, "CHECK" => SettingsImplementationChanges.IsPlayerCheck,
                    "BET" => SettingsImplementationChanges.IsPlayerBet, "RAISE" => SettingsImplementationChanges.IsPlayerRaise,
                    "FOLD" => SettingsImplementationChanges.IsPlayerFold, "ALLIN" => SettingsImplementationChanges.IsPlayerAllIn, _ => false
                };
                if (when && on)
                    AnimationCLS.PlayGameSoundEffect(soundId);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTablesViewModel PlaySoundIfOn " + soundId + " " + ex.Message);
            }
        }
    }
}

using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Views.GameTables.SubViews
{
    public delegate void SeatHereClickedDelegate(int SeatNo, PlayerState State);

    // One seat at the table: an empty seat to take, or the player with name, chips, cards, bet and the dealer chip.
    public class CSTPlayerControl : Grid
    {
        /// <summary>
        /// The default is HIDE, and every later change reruns ShowState, so the seat's visibility
        /// always follows this property.
        /// </summary>
        public static readonly BindableProperty PlayerControlStateProperty = BindableProperty.Create(nameof(PlayerControlState), typeof(PlayerState),
            typeof(CSTPlayerControl), PlayerState.HIDE, propertyChanged: (b, o, n) => ((CSTPlayerControl)b).ShowState());

        public PlayerState PlayerControlState
        {
            get { return (PlayerState)GetValue(PlayerControlStateProperty); }
            set { SetValue(PlayerControlStateProperty, value); }
        }

        public PlayerModel OBJPlayerModel = new PlayerModel();
        public event SeatHereClickedDelegate OnSeatHereClicked;

        Image ImgSeatHere, ImgAvatar;
        StackLayout PlayerPanel, CardSet;
        CSTImageChip BetChip;
        View ChatBubble;
        int playerSeatPosition, ChatCount;

        public int PlayerSeatPosition
        {
            get { return playerSeatPosition; }
            set
            {
                // Seat 3, for example, gives the StyleIds "imgSeatHere3" and "imgPlayer3". Both
                // images exist once the constructor has run.
                playerSeatPosition = value;
                ImgSeatHere.StyleId = "imgSeatHere" + value;
                ImgAvatar.StyleId = "imgPlayer" + value;
            }
        }

        public CSTPlayerControl()
        {
            // The bindings below resolve against this model. Replacing OBJPlayerModel needs
            // BindingContext reset too, as EMPTYSEAT does.
            BindingContext = OBJPlayerModel;
            ImgSeatHere = new Image { Source = "SeatHere", WidthRequest = 60, HeightRequest = 60 };
            ImgSeatHere.GestureRecognizers.Add(SeatTapRecognizer());
            Children.Add(ImgSeatHere);

            ImgAvatar = new Image { WidthRequest = 50, HeightRequest = 50 };
            ImgAvatar.SetBinding(Image.SourceProperty, "PlayerImageURL");
            ImgAvatar.GestureRecognizers.Add(SeatTapRecognizer());
            Label LblName = new Label { TextColor = Color.White, FontSize = 12, HorizontalTextAlignment = TextAlignment.Center };
            LblName.SetBinding(Label.TextProperty, "PlayerDisplayName");
            Label LblChips = new Label { TextColor = Color.Yellow, FontSize = 12, HorizontalTextAlignment = TextAlignment.Center };
            // Chips show with two decimals, so 1234.5 reads "1234.50".
            LblChips.SetBinding(Label.TextProperty, "PlayerChips", stringFormat: "{0:0.00}");
            Label LblAction = new Label { TextColor = Color.White, FontSize = 11, HorizontalTextAlignment = TextAlignment.Center };
            LblAction.SetBinding(Label.TextProperty, "PlayerAction");
            CardSet = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = -10 };
            // There are seven card slots, hidden until SetCards fills them. The negative spacing
            // overlaps neighbouring cards by 10.
            for (int i = 0; i < 7; i++)
                CardSet.Children.Add(new Image { WidthRequest = 30, HeightRequest = 41, IsVisible = false });
            Image ImgDealer = new Image { Source = "DealerChip", WidthRequest = 20, HeightRequest = 20 };
            ImgDealer.SetBinding(IsVisibleProperty, "IsDealer");
            BetChip = new CSTImageChip { IsVisible = false };
            PlayerPanel = new StackLayout { Spacing = 0, Children = { CardSet, ImgAvatar, LblName, LblChips, LblAction, ImgDealer, BetChip } };
            Children.Add(PlayerPanel);
            // propertyChanged does not fire for the default value, so this call is what hides a
            // new control.
            ShowState();
        }

        // A tap on an empty seat takes it; a tap on the player's own seat adds chips: the server answers with ASKCREDIT.
        TapGestureRecognizer SeatTapRecognizer()
        {
            var ObjRecognizer = new TapGestureRecognizer();
            ObjRecognizer.Tapped += (sender, e) => OnSeatHereClicked?.Invoke(PlayerSeatPosition, PlayerControlState);
            return ObjRecognizer;
        }

        void ShowState()
        {
            IsVisible = PlayerControlState != PlayerState.HIDE;
            ImgSeatHere.IsVisible = PlayerControlState == PlayerState.SEATHERE;
            PlayerPanel.IsVisible = PlayerControlState == PlayerState.PLAYER;
        }

        // SETDETAILS: [1] email, [2] name, [3] chips, [4] bet, [6] avatar, [7] cards (-1 a card's back, -2 none), [9] user id; EMPTYSEAT frees the seat.
        public Task NotifyPlayerControl(CmdEventArgs e)
        {
            try
            {
                // Every seat's control gets every command, and each keeps only its own seat's.
                if (e.playerSeatNo != PlayerSeatPosition)
                    return Task.CompletedTask;
                switch (e.command)
                {
                    case "SETDETAILS":
                        string[] d = e.objCommandDetails;
                        OBJPlayerModel.PlayerName = d[1];
                        OBJPlayerModel.PlayerDisplayName = d[2];
                        // InvariantCulture parses "12.50" the same under any device locale.
                        OBJPlayerModel.PlayerChips = Convert.ToDouble(d[3], CultureInfo.InvariantCulture);
                        BetChip.PlayerChipValue = Convert.ToDouble(d[4], CultureInfo.InvariantCulture);
                        OBJPlayerModel.PlayerImageURL = d[6];
                        // A short array throws at the first missing index. The catch below logs
                        // it, and fields already assigned keep their new values.
                        OBJPlayerModel.PlayerId = Convert.ToInt32(d[9]);
                        SetCards(d[7].Split(' '));
                        PlayerControlState = PlayerState.PLAYER;
                        break;
                    case "CALLOUT":
                    case "HIDECARDSFOLD":
                        OBJPlayerModel.PlayerAction = e.objCommandDetails[1]; // the seat's action: checks, calls, raises to ..., folds
                        break;
                    case "MOVEPLAYERACTION":
                        OBJPlayerModel.PlayerAction = "";
                        break;
                    case "CHAT":
                        ShowChatBubble(e.objCommandDetails[1]);
                        break;
                    case "EMPTYSEAT":
                        // A fresh model clears the name, chips and PlayerId, so a later mute
                        // lookup no longer matches the previous player.
                        OBJPlayerModel = new PlayerModel();
                        BindingContext = OBJPlayerModel;
                        BetChip.PlayerChipValue = 0;
                        // An empty array hides all seven cards.
                        SetCards(new string[0]);
                        PlayerControlState = PlayerState.SEATHERE;
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTPlayerControl NotifyPlayerControl " + e.command + " " + ex.Message);
            }
            return Task.CompletedTask;
        }

        // CHAT [1] = sender>text: the speaker's bubble over the seat for 5 s (the left one on seats 6-10); a muted player's is dropped.
        void ShowChatBubble(string Chat)
        {
            if (SettingsImplementationChanges.ObjPlayerNote.TryGetValue(OBJPlayerModel.PlayerId, out var Note) && Note.IsMutePlayer)
                return;
            bool IsLeft = PlayerSeatPosition > 5;
            // The bubble is created on the first chat and reused after that.
            if (ChatBubble == null)
            {
                ChatBubble = IsLeft ? new CSTBubbleChatLeft() : new CSTChatBubble();
                ChatBubble.TranslationY = -70; // above the avatar
                Children.Add(ChatBubble);
            }
            // Only the text after the first '>' is shown, and literal "//n" becomes a line break.
            // "a>hi//nthere" shows "hi" and "there" on two lines. Text without a '>' is shown
            // whole.
            ChatBubble.SetValue(IsLeft ? CSTBubbleChatLeft.LeftPlayerChatTextProperty : CSTChatBubble.PlayerChatTextProperty, Chat.Substring(Chat.IndexOf('>') + 1).Replace("//n", "\n"));
            ChatBubble.IsVisible = true;
            // Each chat bumps the counter. An older timer then sees a newer count and leaves the
            // current bubble up. Returning false runs each timer once.
            int No = ++ChatCount;
            Device.StartTimer(TimeSpan.FromSeconds(5), () => { if (No == ChatCount) ChatBubble.IsVisible = false; return false; });
        }

        void SetCards(string[] Cards)
        {
            for (int i = 0; i < CardSet.Children.Count; i++)
            {
                var ImgCard = (Image)CardSet.Children[i];
                // Tokens must be integers; anything else throws out to the caller's catch.
                int Card = i < Cards.Length ? Convert.ToInt32(Cards[i]) : -2;
                ImgCard.IsVisible = Card != -2;
                // -2 clears the source as well as hiding the slot.
                ImgCard.Source = Card == -1 ? SettingsImplementationChanges.BACKCARDNAME : Card >= 0 ? ModCommon.PlayerCardDeck + ModCommon.GetDeckCard(Card) + ".png" : null;
            }
        }
    }
}

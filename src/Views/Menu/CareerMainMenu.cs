/*
 * Code-behind state for the career menu. FoldMenu flips a section's visibility and its pair of
 * arrow images. The tournament section also shows or hides `tornament` with itself, and it starts
 * folded. SelectGameType keeps eight pairs of stacked radio images: it resets all of them to
 * unchosen, marks the pair it was given, and raises OnGameTypeClicked with a code such as "TEXAS"
 * or "MTT".
 */
using System;
using Xamarin.Forms;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Views.Menu
{
    // The career menu's state: the ring-game and tournament sections fold open and shut, one game type is chosen at a time.
    public partial class CareerMainMenu
    {
        /// <summary>
        /// Named elements of the view; the constructor reads GlobalMenu right after
        /// InitializeComponent.
        /// </summary>
        Grid CareerAllMainMenu, LobbyMenu, GlobalMenu;
        Image DownLG, UpLG, DownGT, UpGT;
        Image RB_TexasImageLB, RB_TexasImageLB1, RB_OmahaImageLB, RB_OmahaImageLB1, RB_TRIT, RB_TRIT1, RB_ORIT, RB_ORIT1;
        Image RB_O5Card, RB_O5Card1, RB_ORIT5Card, RB_ORIT5Card1, RB_SNGGTImage, RB_SNGGTImage1, RB_MTTGTImage, RB_MTTGTImage1;
        RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView tornament;

        /// <summary>
        /// Raised with the chosen code after the radio images are updated; nothing is raised when
        /// no handler is attached.
        /// </summary>
        public event Action<string> OnGameTypeClicked;

        public CareerMainMenu()
        {
            InitializeComponent();
            // Only the tournament section is forced shut; LobbyMenu keeps the visibility the
            // layout gives it.
            GlobalMenu.IsVisible = false;
        }

        void OnLobbyClick(object sender, EventArgs args) => FoldMenu(LobbyMenu, DownLG, UpLG);

        /// <summary>
        /// `tornament` shows exactly while the tournament section is open.
        /// </summary>
        void OnGlobalClick(object sender, EventArgs args) => tornament.IsVisible = FoldMenu(GlobalMenu, DownGT, UpGT);

        /// <summary>
        /// Flips the section and shows the down arrow when it is open and the other when it is
        /// shut, then returns the new state. For example, a shut section opens, down becomes 1,
        /// right becomes 0, and the method returns true.
        /// </summary>
        bool FoldMenu(Grid menu, Image down, Image right)
        {
            menu.IsVisible = !menu.IsVisible;
            down.Opacity = menu.IsVisible ? 1 : 0;
            right.Opacity = menu.IsVisible ? 0 : 1;
            return menu.IsVisible;
        }

        void OnCashGameTexasClick(object sender, EventArgs args) => SelectGameType("TEXAS", RB_TexasImageLB, RB_TexasImageLB1);
        void OnCashGameOmahaClick(object sender, EventArgs args) => SelectGameType("OMAHA", RB_OmahaImageLB, RB_OmahaImageLB1);
        void OnCashGameTexasRITClick(object sender, EventArgs args) => SelectGameType("TEXASRIT", RB_TRIT, RB_TRIT1);
        void OnCashGameOmahaRITClick(object sender, EventArgs args) => SelectGameType("OMAHARIT", RB_ORIT, RB_ORIT1);
        void OnCashGameOmaha5CardClick(object sender, EventArgs args) => SelectGameType("PLO5", RB_O5Card, RB_O5Card1);
        void OnCashGameOmahaRIT5CardClick(object sender, EventArgs args) => SelectGameType("PLO5RIT", RB_ORIT5Card, RB_ORIT5Card1);
        void OnGlobalSNGClick(object sender, EventArgs args) => SelectGameType("SNG", RB_SNGGTImage, RB_SNGGTImage1);
        void OnGlobalMTTClick(object sender, EventArgs args) => SelectGameType("MTT", RB_MTTGTImage, RB_MTTGTImage1);

        // RadioBtn1 (unchosen) and RadioBtn2 (chosen) lie on each other; the opacities say which shows.
        void SelectGameType(string GameType, Image Radio, Image Radio1)
        {
            try
            {
                // Every pair is reset to unchosen first, so after the two lines below only the
                // pair passed in shows as chosen.
                foreach (Image rb in new[] { RB_TexasImageLB, RB_OmahaImageLB, RB_TRIT, RB_ORIT, RB_O5Card, RB_ORIT5Card, RB_SNGGTImage, RB_MTTGTImage })
                    rb.Opacity = 1;
                foreach (Image rb in new[] { RB_TexasImageLB1, RB_OmahaImageLB1, RB_TRIT1, RB_ORIT1, RB_O5Card1, RB_ORIT5Card1, RB_SNGGTImage1, RB_MTTGTImage1 })
                    rb.Opacity = 0;
                Radio.Opacity = 0;
                Radio1.Opacity = 1;
                OnGameTypeClicked?.Invoke(GameType);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CareerMainMenu SelectGameType " + ex.Message);
            }
        }
    }
}

/*
 * Builds the lobby's five tabs: home, cash games, tournaments, active tables and an empty Menu
 * page. The Menu tab is never left selected. OnCurrentPageChanged remembers the last real tab;
 * when Menu is chosen, it switches back to that tab and broadcasts "SetMenuOptionTabActive" unless
 * that tab's menu was already showing. MessagingCenter subscriptions let other code switch to the
 * cash or tournament tab, show or hide the game table, or close an active table by its ID.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.CommanPages;
using ZenraVel.Views.Home;
using ZenraVel.Views.IPhone;
using ZenraVel.Views.Menu;

namespace ZenraVel.Views.Lobby
{
    // The main tabs after sign-in; the lobby pages switch between them through MessagingCenter, and the Menu tab opens the side menu.
    public class MainTabPage : TabbedPage
    {
        readonly HomeLobby homeLobby = new HomeLobby { Title = "Home" };
        readonly ContentPage menuTab = new ContentPage { Title = "Menu" };
        /// <summary>
        /// The last tab chosen other than Menu; it starts at the home lobby so the Menu tab always
        /// has a page to go back to.
        /// </summary>
        Page previousPage;

        public MainTabPage()
        {
            Children.Add(homeLobby);
            Children.Add(new NewGameLobby { Title = "Cash Games" });
            Children.Add(new NewTourneyLobby { Title = "Tournaments" });
            Children.Add(new ActiveTablePage { Title = "Active" });
            Children.Add(menuTab);
            previousPage = homeLobby;
            CurrentPageChanged += OnCurrentPageChanged;
            MessagingCenter.Subscribe<App>(this, "SETCASHGAMEPAGE", (sender) => ShowPage<NewGameLobby>());
            MessagingCenter.Subscribe<App>(this, "SETTURNIESPAGE", (sender) => ShowPage<NewTourneyLobby>());
            MessagingCenter.Subscribe<App, bool>(this, "ShowTableGameTable", (sender, IsShow) => ModCommon.ImplemultiTable.ShowGameTable(Navigation, IsShow));
            // Takes the first active game whose ActiveTableID equals the sent ID; when none
            // matches, nothing happens.
            MessagingCenter.Subscribe<App, string>(this, "CloseTableFromActiveList", (sender, TableID) => System.Linq.Enumerable.FirstOrDefault(ModCommon.ActiveGameList.Values, t => t.ActiveTableID == TableID)?.CloseFromActiveList());
        }

        /// <summary>
        /// Selects the child of type T; if several match, the last one is chosen, and if none does,
        /// the tab stays as it was.
        /// </summary>
        void ShowPage<T>() where T : Page
        {
            foreach (Page page in Children)
                if (page is T)
                    CurrentPage = page;
        }

        // Back on the main page asks before the app closes.
        protected override bool OnBackButtonPressed()
        {
            try
            {
                PopupNavigation.Instance.PushAsync(new CloseApplicationPopup());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainTabPage OnBackButtonPressed " + ex.Message);
            }
            // Returning true consumes the back press, so the app stays open until the popup is
            // answered.
            return true;
        }

        /// <summary>
        /// Searches the logical tree depth-first. A MenuOption or IPhoneMenuOption reports its own
        /// visibility and its children are not searched; any other element is open when any
        /// descendant is.
        /// </summary>
        static bool IsMenuOpen(Element e) => e is MenuOption || e is IPhoneMenuOption ? ((View)e).IsVisible : e.LogicalChildren.Any(IsMenuOpen);

        void OnCurrentPageChanged(object sender, EventArgs e)
        {
            try
            {
                if (CurrentPage != menuTab)
                {
                    previousPage = CurrentPage;
                    return;
                }
                // The page's OnAppearing hides its menu: a press on an open menu leaves it so, on a closed one opens it.
                bool WasMenuOpen = IsMenuOpen(previousPage);
                // Setting CurrentPage raises CurrentPageChanged again. That nested call takes the
                // first branch and only records previousPage, so it does not loop.
                CurrentPage = previousPage;
                if (!WasMenuOpen)
                    MessagingCenter.Send((App)Application.Current, "SetMenuOptionTabActive");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainTabPage OnCurrentPageChanged " + ex.Message);
            }
        }
    }
}

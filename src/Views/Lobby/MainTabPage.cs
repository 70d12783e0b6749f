using System;
using Xamarin.Forms;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.Home;

namespace ZenraVel.Views.Lobby
{
    // The main tabs after sign-in; the lobby pages switch between them through MessagingCenter, and the Menu tab opens the side menu.
    public class MainTabPage : TabbedPage
    {
        readonly HomeLobby homeLobby = new HomeLobby { Title = "Home" };
        readonly ContentPage menuTab = new ContentPage { Title = "Menu" };
        Page previousPage;

        public MainTabPage()
        {
            Children.Add(homeLobby);
            Children.Add(menuTab);
            previousPage = homeLobby;
            CurrentPageChanged += OnCurrentPageChanged;
            MessagingCenter.Subscribe<App>(this, "SETCASHGAMEPAGE", (sender) => ShowPage<HomeLobby>());
            MessagingCenter.Subscribe<App>(this, "SETTURNIESPAGE", (sender) => ShowPage<HomeLobby>());
        }

        void ShowPage<T>() where T : Page
        {
            foreach (Page page in Children)
                if (page is T)
                    CurrentPage = page;
        }

        void OnCurrentPageChanged(object sender, EventArgs e)
        {
            try
            {
                if (CurrentPage != menuTab)
                {
                    previousPage = CurrentPage;
                    return;
                }
                CurrentPage = previousPage;
                MessagingCenter.Send((App)Application.Current, "SetMenuOptionTabActive");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainTabPage OnCurrentPageChanged " + ex.Message);
            }
        }
    }
}

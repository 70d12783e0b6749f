// TEMPORARY placeholders while the cashier and tournament-details helpers bring the real classes in; each helper deletes its part.
namespace ZenraVel.ViewModels.Cashier
{
    public class CashierViewModelPlaceholder { }
}

namespace ZenraVel.Views.Cashier
{
    public class CashierHomePage : Xamarin.Forms.ContentPage { public CashierHomePage(string tab) { } }
}

namespace ZenraVel.Views.GlobalTournaments
{
    public class TournamentGameDetails : Xamarin.Forms.ContentPage { public TournamentGameDetails(int id, bool b, string password) { } }
}

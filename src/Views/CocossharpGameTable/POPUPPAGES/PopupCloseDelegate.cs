using System.Threading.Tasks;

namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
    // A popup tells the page that opened it that it closed (or was confirmed).
    public delegate Task PopupCloseDelegate();
}

namespace ZenraVel.ViewModels.CommanPages
{
    public delegate void PopupCloseEvent();

    // The common popups' data from the server.
    public class CommonPagesViewModel : BaseViewModel
    {
    }
}

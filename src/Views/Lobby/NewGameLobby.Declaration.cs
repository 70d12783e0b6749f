using System;
using ModernHttpClient;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static ZenraVel.CommonClass;
using static ZenraVel.GlobalResource;

namespace ZenraVel.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewGameLobby : ContentPage, IDisposable
    {
    }
}

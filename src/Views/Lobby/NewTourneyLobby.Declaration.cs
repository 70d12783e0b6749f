using ZenraVel.Common;
using ZenraVel.Matka;
using ZenraVel.Models;
using ZenraVel.Services;
using ZenraVel.Views.GameScreen;
using ZenraVel.Views.Matka;
using ZenraVel.Views.Menu;
using Newtonsoft.Json;
using Plugin.Settings;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using TouchEffect;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Permission = Xamarin.Essentials.Permissions;

namespace ZenraVel.Views.Lobby {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTourneyLobby : ContentPage, IDisposable {
    }
}

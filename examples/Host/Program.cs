// Stand-in for the platform projects (Android/iOS): starts the app on the device and hands it the console.
using System;
using Xamarin.Forms;

namespace ZenraVel.Host
{
    using Phone;

    static class Program
    {
        static void Main()
        {
            // Becomes () => new App() once App exists.
            Phone.RunConsole(() => new Application { MainPage = new ContentPage { Content = new LanmeRen.Views.Lobby.infoLegendicons() } }, Console.In, Console.Out);
        }
    }
}

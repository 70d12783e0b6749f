// Stand-in for the platform projects (Android/iOS): starts the app on the device and hands it the console.
using System;

namespace ZenraVel.Host
{
    using Phone;

    static class Program
    {
        static void Main()
        {
            Phone.RunConsole(() => new App(), Console.In, Console.Out);
        }
    }
}

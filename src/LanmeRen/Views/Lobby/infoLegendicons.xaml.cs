/*
 * Reusable Xamarin.Forms view whose content is defined entirely in its compiled XAML markup.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanmeRen.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class infoLegendicons : ContentView
    {
        public infoLegendicons()
        {
            // Loads the XAML-defined children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}

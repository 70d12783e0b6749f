/*
 * A content view whose layout comes from its XAML, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoInternetView : ContentView
    {
        public NoInternetView()
        {
            // Builds the children declared in XAML; named XAML elements are null before this call.
            InitializeComponent();
        }
    }
}

using System.Collections;
using Xamarin.Forms;

namespace ZenraVel.NativeControls
{
    // A drop-down list: its rows come from ItemDataSource; a tapped row raises ItemTapped.
    public class CustomDropDown : ListView
    {
        public IEnumerable ItemDataSource { get => ItemsSource; set => ItemsSource = value; }
    }
}

// Stand-in for the TouchEffect package: the event its touch views raise when a touch ends on them.
namespace TouchEffect.EventArgs
{
    public class TouchCompletedEventArgs : System.EventArgs
    {
        public TouchCompletedEventArgs(object parameter) { Parameter = parameter; }
        public object Parameter { get; }
    }
}

namespace TouchEffect.Delegates
{
    public delegate void TouchCompletedEventHandler(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args);
}

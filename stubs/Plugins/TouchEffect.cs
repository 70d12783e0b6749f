// Stand-in for the TouchEffect package: the event its touch views raise when a touch ends on them.
namespace TouchEffect.EventArgs
{
    public class TouchCompletedEventArgs : System.EventArgs
    {
        public TouchCompletedEventArgs(object parameter) { Parameter = parameter; }
        public object Parameter { get; }
    }
}

namespace TouchEffect
{
    // A view that takes touches (the app's SubmitImage is one).
    public class TouchView : Xamarin.Forms.ContentView { }
}

namespace TouchEffect.Delegates
{
    public delegate void TouchCompletedEventHandler(TouchEffect.TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args);
}

// Stand-in for the MR.Gestures package: a layout that raises the phone's gestures on it as events (a rotation here).
namespace MR.Gestures
{
    public class RotateEventArgs : System.EventArgs
    {
        public RotateEventArgs(double totalAngle) { TotalAngle = totalAngle; }
        public double TotalAngle { get; }
    }

    public class RelativeLayout : Xamarin.Forms.RelativeLayout
    {
        public event System.EventHandler<RotateEventArgs> Rotated;

        // The fingers turned on the layout by this angle (degrees).
        public void SendRotated(double angle) => Rotated?.Invoke(this, new RotateEventArgs(angle));
    }
}

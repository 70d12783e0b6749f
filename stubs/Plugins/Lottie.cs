// Stand-in for the Lottie.Forms package: an animation view that shows its animation file's name while visible.
using Xamarin.Forms;

namespace Lottie.Forms
{
    public class AnimationView : Image
    {
        string animation;
        public string Animation { get => animation; set { animation = value; Source = value; } }
        public bool Loop { get; set; }
        public bool AutoPlay { get; set; }
    }
}

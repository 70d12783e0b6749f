using Xamarin.Forms;

namespace ZenraVel.NativeControls
{
    // The chat's editor; IsShowBGChat asks the platform renderer for the chat background.
    public class NativeEditor : Editor
    {
        public static readonly BindableProperty IsShowBGChatProperty = BindableProperty.Create(nameof(IsShowBGChat), typeof(bool), typeof(NativeEditor), false);
        public bool IsShowBGChat { get => (bool)GetValue(IsShowBGChatProperty); set => SetValue(IsShowBGChatProperty, value); }
    }
}

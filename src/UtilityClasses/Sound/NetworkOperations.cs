using Plugin.SimpleAudioPlayer;
using Xamarin.Forms;

[assembly: Dependency(typeof(ZenraVel.UtilityClasses.Sound.NetworkOperations))]
namespace ZenraVel.UtilityClasses.Sound
{
    // The platform's INetworkOperations: the sound that tells a cashier request went through.
    public class NetworkOperations : INetworkOperations
    {
        public void PlaySound()
        {
            var player = CrossSimpleAudioPlayer.Current;
            if (player.Load("notification.mp3"))
                player.Play();
        }
    }
}

using System;
using System.Threading.Tasks;
using Plugin.Media;
using Xamarin.Forms;

namespace ZenraVel.NativeControls
{
    // Picks a photo from the phone's gallery or camera and hands its file to Success (an aspect ratio of 0 keeps the whole image).
    public class ImageCropper : IDisposable
    {
        public int AspectRatioX { get; set; }
        public int AspectRatioY { get; set; }
        public Action<string> Success { get; set; }

        public async Task ShowGallary(Page page, object options)
        {
            var file = await CrossMedia.Current.PickPhotoAsync();
            if (file != null)
                Success?.Invoke(file.Path);
        }

        public async Task ShowCamera(Page page, object options)
        {
            var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions());
            if (file != null)
                Success?.Invoke(file.Path);
        }

        public void Dispose()
        {
            Success = null;
        }
    }
}

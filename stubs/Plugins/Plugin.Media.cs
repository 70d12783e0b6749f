// Stand-in for the Plugin.Media package: the phone's gallery and camera, a page where the user names an image file (type its path; back cancels).
using System.IO;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Plugin.Media.Abstractions
{
    public class MediaFile
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
        public Stream GetStream() => File.OpenRead(Path);
    }

    public class PickMediaOptions { }
    public class StoreCameraMediaOptions { }

    public interface IMedia
    {
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Plugin.Media
{
    using Plugin.Media.Abstractions;

    public static class CrossMedia
    {
        public static IMedia Current { get; } = new Gallery();

        sealed class Gallery : IMedia
        {
            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Ask("Gallery");

            // The camera's photo is an image file the user names, too.
            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Ask("Camera");

            static async Task<MediaFile> Ask(string source)
            {
                var picked = new TaskCompletionSource<MediaFile>(TaskCreationOptions.RunContinuationsAsynchronously); // the page is gone before the app goes on
                var path = new Entry { Placeholder = "path of an image file" };
                var title = new Label { Text = source };
                var page = new GalleryPage { Content = new StackLayout { Children = { title, path } } };
                path.Completed += async (s, e) =>
                {
                    if (!File.Exists(path.Text)) { title.Text = source + ": no file " + path.Text; return; }
                    picked.TrySetResult(new MediaFile(path.Text));
                    await PopupNavigation.Instance.RemovePageAsync(page);
                };
                page.Disappearing += (s, e) => picked.TrySetResult(null);
                await PopupNavigation.Instance.PushAsync(page);
                return await picked.Task;
            }
        }

        sealed class GalleryPage : PopupPage { }
    }
}

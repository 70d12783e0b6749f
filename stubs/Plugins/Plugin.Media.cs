// Stand-in for the Plugin.Media package: the phone's gallery, a page where the user names an image file (type its path; back cancels).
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

    public interface IMedia
    {
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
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
            public async Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
            {
                var picked = new TaskCompletionSource<MediaFile>();
                var path = new Entry { Placeholder = "path of an image file" };
                var title = new Label { Text = "Gallery" };
                var page = new GalleryPage { Content = new StackLayout { Children = { title, path } } };
                path.Completed += async (s, e) =>
                {
                    if (!File.Exists(path.Text)) { title.Text = "Gallery: no file " + path.Text; return; }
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

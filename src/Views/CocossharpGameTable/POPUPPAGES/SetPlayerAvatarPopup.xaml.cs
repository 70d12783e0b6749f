/*
 * Lets the player change their avatar, either by picking a built-in avatar from a list or by
 * taking a camera photo or choosing a gallery image. Photo input goes through an ImageCropper,
 * whose Success callback passes a file path to UploadPlayerAvatar; that method reads the file's
 * bytes into the shared ProfilePageViewModel and uploads them. On iOS the popup is closed before
 * the cropper opens, and on Android it is closed after the cropper task finishes. Tapping a
 * built-in avatar saves its key through the same view model and then closes the popup.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ZenraVel.NativeControls;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Profile;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetPlayerAvatarPopup : PopupPage
    {
        public object objEmoji;
        public bool IsPageOpen;
        /// <summary>
        /// One view model per popup instance serves as the binding context and holds the image
        /// bytes or avatar name passed to each upload or save call.
        /// </summary>
        private ProfilePageViewModel vm = new ProfilePageViewModel();
        public SetPlayerAvatarPopup()
        {
            // The binding context is set before InitializeComponent so the XAML bindings resolve
            // against vm as soon as they are created.
            BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A fresh list copy is taken on every appearance, so the displayed avatars match the
            // shared collection each time the popup opens. The list is then reset to the top
            // without animation.
            DefaultAvatarList.FlowItemsSource = AnimationCLS.ObjDefaultAvatar.ToList();
            DefaultAvatarList.FlowScrollTo(0, ScrollToPosition.Start, false);
        }

        private async void OnCameraIcon(object sender, EventArgs args)
        {
            try
            {
                //Gallary-Camera Icon
                if (Device.RuntimePlatform == "iOS")
                {
                    try
                    {
                        // The popup is dismissed first, and the cropper is then shown with this
                        // page as its host.
                        await ClosePopup();
                        // The using block disposes the cropper once ShowCamera's task completes.
                        using (var imgCropper = new ImageCropper())
                        {
                            imgCropper.Success = (imageFile) =>
                            {
                                ModCommon.TraceLog("SetPlayerAvatarPopup- From OnCameraIcon ");
                                UploadPlayerAvatar(imageFile);
                            };
                            await imgCropper.ShowCamera(this, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnCameraIcon[INNER] " + ex.Message + ex.StackTrace);
                    }
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    // Android work runs in an async void method that is not awaited. Its
                    // exceptions are logged inside that method and never reach this catch.
                    OpenCameraAndroid();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnCameraIcon " + ex.Message + ex.StackTrace);
            }
        }

        private async void OnGallaryIcon(object sender, EventArgs args)
        {
            try
            {
                //Gallary-Camera Icon
                if (Device.RuntimePlatform == "iOS")
                {
                    try
                    {
                        await ClosePopup();
                        using (var imgCropper = new ImageCropper())
                        {
                            imgCropper.Success = (imageFile) =>
                            {
                                ModCommon.TraceLog("SetPlayerAvatarPopup- From OnGallaryIcon ");
                                UploadPlayerAvatar(imageFile);
                            };
                            await imgCropper.ShowGallary(this, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon[INNER] " + ex.Message + ex.StackTrace);
                    }
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    OpenGalleryAndroid();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon " + ex.Message + ex.StackTrace);
            }
        }

        private async void OpenCameraAndroid()
        {
            try
            {
                var imgCropper = new ImageCropper
                {
                    Success = (imageFile) =>
                    {
                        ModCommon.TraceLog("SetPlayerAvatarPopup- From OpenCameraAndroid ");
                        UploadPlayerAvatar(imageFile);
                    }
                }; await imgCropper.ShowCamera(this, null);
                // On Android the popup is closed only after the camera task has completed.
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OpenCameraAndroid " + ex.Message + ex.StackTrace);
            }
        }

        private async void OpenGalleryAndroid()
        {
            try
            {
                var imgCropper = new ImageCropper
                {
                    Success = (imageFile) =>
                    {
                        ModCommon.TraceLog("SetPlayerAvatarPopup- From OpenGalleryAndroid ");
                        UploadPlayerAvatar(imageFile);
                    }
                }; await imgCropper.ShowGallary(this, null);
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OpenGalleryAndroid " + ex.Message + ex.StackTrace);
            }
        }

        public void UploadPlayerAvatar(string FileImage)
        {
            try
            {
                // The read and upload are marshalled to the main thread. The outer catch only sees
                // failures to schedule the work, because the lambda runs later and handles its own
                // errors.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // The whole file is loaded into memory. A missing or unreadable path
                        // throws here and is logged by the inner catch.
                        vm.ImageArray = File.ReadAllBytes(FileImage);
                        await vm.UploadProfileImage();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar[INNER] " + ex.Message + ex.StackTrace);
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar " + ex.Message + ex.StackTrace);
            }
        }

        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            await ClosePopup();
        }

        private async void Handle_DefaultAvatarItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The tapped item is read through dynamic, so its Key property is bound at run
                // time. An item without Key throws, the error is logged, and the popup stays open.
                dynamic item = e.Item;
                vm.AvatarName = Convert.ToString(item.Key);
                // The popup closes only after the save finishes without throwing.
                await vm.SavePlayerAvatar();
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-Handle_DefaultAvatarItemTapped " + ex.Message + ex.StackTrace);
            }
        }

        public async Task ClosePopup()
        {
            try 
            {
                // Popping an empty stack is skipped. When the stack has entries, the topmost popup
                // is removed, and any error is logged rather than rethrown.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex) 
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-ClosePopup " + ex.Message + ex.StackTrace);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The flag is cleared whenever the popup leaves the screen, whatever the reason.
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled by this page, so the default back
            // handling runs.
            return false;
        }
    }
}

/*
 * Supplies the item templates for the theme settings page's lists and tracks whether the page is
 * open; each Load method returns a newly built cell.
 */
using Xamarin.Forms;

namespace ZenraVel.Views.Profile
{
    // The theme settings' cells: a table background (CreateTableItemTemplate), a face-card deck, a back card (BackCardItemTemplate).
    public partial class ThemeSettingPopupPage
    {
        public bool IsPageOpen = false;

        object LoadTableItemTemplate() => CreateTableItemTemplate().CreateContent();

        object LoadBackCardItemTemplate() => new BackCardItemTemplate().LoadDataTemplate();

        object LoadFaceCardItemTemplate()
        {
            // With no row definitions, putting the label in row 1 makes the grid add a second row;
            // image and marker share row 0, the marker on top because it is added later.
            var grid = new Grid();
            var faceCardImage = new Image { HorizontalOptions = LayoutOptions.Center, HeightRequest = 60, Aspect = Aspect.AspectFit };
            faceCardImage.SetBinding(Image.SourceProperty, "FaceCardImage");
            var selectedImage = new Image { Source = "SelectedFacecard", HorizontalOptions = LayoutOptions.Center, Aspect = Aspect.AspectFit };
            selectedImage.SetBinding(VisualElement.IsVisibleProperty, "ImageOpacity2");
            var nameLabel = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand, TextColor = Color.FromHex("#F7C639"), FontAttributes = FontAttributes.Bold, FontSize = 13 };
            nameLabel.SetBinding(Label.TextProperty, "FaceCardDisplayName");
            Grid.SetRow(nameLabel, 1);
            grid.Children.Add(faceCardImage);
            grid.Children.Add(selectedImage);
            grid.Children.Add(nameLabel);
            return grid;
        }

        protected override void OnDisappearing()
        {
            // The base call runs first, then the flag is cleared so any code reading IsPageOpen
            // treats the page as closed.
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}

#pragma warning disable 1591
using Xamarin.Forms;

namespace ZenraVel.Views.Profile {
    
    
    public partial class ThemeSettingPopupPage : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        private sealed partial class BackCardItemTemplate {
            
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.Grid itemGrid = new global::Xamarin.Forms.Grid();
                // Rows use absolute units of 2.5, 10, 50, 30 and 2.5, a 95-unit-tall cell; the
                // picture sits in the 50-unit row 2 and the caption in the 30-unit row 3, with the
                // outer rows as padding.
                itemGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(2.5) });
                itemGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(10) });
                itemGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(50) });
                itemGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(30) });
                itemGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(2.5) });
                // Columns are stars totalling 75, so columns 1 and 2 together take 70/75 of the
                // width; every child spans exactly those two.
                itemGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(2.5, global::Xamarin.Forms.GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(50, global::Xamarin.Forms.GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(20, global::Xamarin.Forms.GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(2.5, global::Xamarin.Forms.GridUnitType.Star) });

                global::Xamarin.Forms.Image backCardImage = new global::Xamarin.Forms.Image();
                backCardImage.SetBinding(global::Xamarin.Forms.Image.SourceProperty, "BackCardImage");
                backCardImage.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                global::Xamarin.Forms.Grid.SetRow(backCardImage, 2);
                global::Xamarin.Forms.Grid.SetColumn(backCardImage, 1);
                global::Xamarin.Forms.Grid.SetColumnSpan(backCardImage, 2);
                backCardImage.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                // The 25 by 35 request keeps the card upright inside the 50-unit row, and the 1
                // top and -1 bottom margin shifts it down one unit without changing the space it
                // asks for.
                backCardImage.WidthRequest = 25d;
                backCardImage.HeightRequest = 35d;
                backCardImage.Margin = new global::Xamarin.Forms.Thickness(0, 1, 0, -1);
                itemGrid.Children.Add(backCardImage);

                // Added after the back card in the same cell, so it is drawn on top of it.
                global::Xamarin.Forms.Image selectedImage = new global::Xamarin.Forms.Image();
                selectedImage.Source = "SelectedBackcard";
                selectedImage.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                global::Xamarin.Forms.Grid.SetRow(selectedImage, 2);
                global::Xamarin.Forms.Grid.SetColumn(selectedImage, 1);
                global::Xamarin.Forms.Grid.SetColumnSpan(selectedImage, 2);
                // IsVisible takes a bool, so the item's ImageOpacity2 value decides whether the
                // marker shows.
                selectedImage.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "ImageOpacity2");
                selectedImage.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                selectedImage.Aspect = global::Xamarin.Forms.Aspect.AspectFit;
                selectedImage.Margin = new global::Xamarin.Forms.Thickness(0, 0, 0, 0);
                itemGrid.Children.Add(selectedImage);

                global::Xamarin.Forms.Label nameLabel = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(nameLabel, 3);
                global::Xamarin.Forms.Grid.SetColumn(nameLabel, 1);
                global::Xamarin.Forms.Grid.SetColumnSpan(nameLabel, 2);
                nameLabel.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                nameLabel.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                // RGB 247, 198, 57 at full alpha, the same gold as the #F7C639 face-card caption.
                nameLabel.TextColor = new global::Xamarin.Forms.Color(0.9686274528503418, 0.7764706015586853, 0.2235294133424759, 1);
                nameLabel.FontAttributes = global::Xamarin.Forms.FontAttributes.Bold;
                nameLabel.FontSize = 13d;
                nameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "BackCardDisplayName");
                // The bottom margin of 10 leaves 20 of the 30-unit row for the text, which starts
                // at the row's top.
                nameLabel.Margin = new global::Xamarin.Forms.Thickness(0, 0, 0, 10);
                itemGrid.Children.Add(nameLabel);

                return itemGrid;
            }
        }
    }
}

#pragma warning restore 1591

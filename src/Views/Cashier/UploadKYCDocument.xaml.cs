/*
 * Builds, in code, a popup for entering identity details: two tappable document images, each with
 * a caption and a delete icon, four text entries, a submit button and a scrolling note. The
 * entries, the note and the loading state are bound by property name to whatever binding context
 * the page has. Tap targets are wired to handler methods of the class through AddTapHandler. While
 * IsShowLoadrPage is true, an inverting converter disables the content grid and an activity
 * indicator runs over the form. The factory helpers place controls in a ten-row, four-column form
 * grid.
 */
namespace ZenraVel.Views.Cashier
{
    using ZenraVel.DependancyInterfaces;
    using ZenraVel.LanguageHelpers;
    using ZenraVel.Multilingual1;
    using ZenraVel.MVVM.Models;
    using ZenraVel.NativeControls;
    using ZenraVel.ServerInteractionHelper;
    using ZenraVel.ServicesInterface;
    using ZenraVel.UtilityClasses;
    using ZenraVel.ViewModels.Cashier;
    using Microcharts;
    using Rg.Plugins.Popup.Animations;
    using Rg.Plugins.Popup.Enums;
    using Rg.Plugins.Popup.Extensions;
    using System;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadKYCDocument : Rg.Plugins.Popup.Pages.PopupPage
    {        
        /// <summary>
        /// The converter must be added to Resources before contentGrid's binding reads
        /// Resources["ObjBoolConvert"], or that lookup fails.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("ObjBoolConvert", new InverseBooleanConverter());
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SpringOut,
                HasBackgroundAnimation = true
            };

            var mainLayout = new RelativeLayout();

            MainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Width));
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(84, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });

            var popupBackground = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(popupBackground, 1);
            Grid.SetColumn(popupBackground, 1);
            popupBackground.SetDynamicResource(VisualElement.StyleProperty, "CashierCommonPopupStyle");
            popupBackground.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 5d);
            MainGrid.Children.Add(popupBackground);

            var contentGrid = new Grid { RowSpacing = 0, Padding = new Thickness(0) };
            Grid.SetRow(contentGrid, 1);
            Grid.SetColumn(contentGrid, 1);
            contentGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsShowLoadrPage", converter: (IValueConverter)Resources["ObjBoolConvert"]));
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var headerBackground = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#ABAAA9"),
                Margin = new Thickness(2, 2, 2, 0)
            };
            Grid.SetRow(headerBackground, 0);
            Grid.SetColumn(headerBackground, 0);
            headerBackground.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderColorProperty, Color.FromHex("#ABAAA9"));
            headerBackground.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderThicknessProperty, 2);
            headerBackground.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 0d);
            contentGrid.Children.Add(headerBackground);

            lblKycPopup = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = Translate("lblKycPopup"),
                FontSize = 22
            };
            Grid.SetRow(lblKycPopup, 0);
            Grid.SetColumn(lblKycPopup, 0);
            contentGrid.Children.Add(lblKycPopup);

            ImgClosePopup = new Image
            {
                WidthRequest = 32,
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 0);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.IconCircle_PopupPageClose));
            AddTapHandler(ImgClosePopup, OnBtnClosePopup);
            contentGrid.Children.Add(ImgClosePopup);

            var formGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(5, 5, 5, 10),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(formGrid, 1);
            Grid.SetColumn(formGrid, 0);
            foreach (var height in new double[] { 120, 40, 10, 55, 55, 55, 55, 50, 20, 110 })
            {
                formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height) });
            }
            foreach (var width in new double[] { 30, 20, 30, 20 })
            {
                formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
            }

            KYCDocument1 = CreateDocumentImage(0, new Thickness(0, 0, 5, 0));
            AddTapHandler(KYCDocument1, OnImageClick);
            formGrid.Children.Add(KYCDocument1);

            formGrid.Children.Add(CreateDocumentLabel(0, "Pan Card"));

            var deleteDocument1 = CreateDeleteIcon(1);
            AddTapHandler(deleteDocument1, OnDelete1Click);
            formGrid.Children.Add(deleteDocument1);

            KYCDocument2 = CreateDocumentImage(2, new Thickness(5, 0, 0, 0));
            AddTapHandler(KYCDocument2, OnKYCDocument2);
            formGrid.Children.Add(KYCDocument2);

            formGrid.Children.Add(CreateDocumentLabel(2, "Aadhar Card"));

            var deleteDocument2 = CreateDeleteIcon(3);
            AddTapHandler(deleteDocument2, OnDelete2Click);
            formGrid.Children.Add(deleteDocument2);

            lblPanNo = CreateDocumentEntry(3, "PANCardNumber", "lblPanNo");
            formGrid.Children.Add(lblPanNo);

            lblAdharNo = CreateDocumentEntry(4, "AdharCardNumber", "lblAdharNo");
            lblAdharNo.SetValue(NativeEntry.IsOnlyNumbersProperty, true);
            formGrid.Children.Add(lblAdharNo);

            txt_FirstName = CreateDocumentEntry(5, "PlayerFirstName", "lblFirstName");
            formGrid.Children.Add(txt_FirstName);

            txt_LastName = CreateDocumentEntry(6, "PlayerLastName", "lblLastName");
            formGrid.Children.Add(txt_LastName);

            SubmitButton = new Image
            {
                Source = "BtnBlank",
                BackgroundColor = Color.Transparent,
                WidthRequest = 164,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(SubmitButton, 7);
            Grid.SetColumn(SubmitButton, 0);
            Grid.SetColumnSpan(SubmitButton, 4);
            AddTapHandler(SubmitButton, OnSubmitButton);
            formGrid.Children.Add(SubmitButton);

            LblSubmitButton = new Label
            {
                FontSize = 20,
                TextColor = Color.FromHex("#2C2D2E"),
                Text = Translate("LblSubmitButton"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(LblSubmitButton, 7);
            Grid.SetColumn(LblSubmitButton, 0);
            Grid.SetColumnSpan(LblSubmitButton, 4);
            AddTapHandler(LblSubmitButton, OnSubmitButton);
            formGrid.Children.Add(LblSubmitButton);

            var noteTitle = new Label
            {
                TextColor = Color.Black,
                Text = "Note:",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(3, 0, 0, 0)
            };
            Grid.SetRow(noteTitle, 8);
            Grid.SetColumn(noteTitle, 0);
            Grid.SetColumnSpan(noteTitle, 4);
            if (Device.RuntimePlatform == Device.iOS)
            {
                noteTitle.FontSize = 13;
            }
            formGrid.Children.Add(noteTitle);

            var noteScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 5)
            };
            Grid.SetRow(noteScroll, 9);
            Grid.SetColumn(noteScroll, 0);
            Grid.SetColumnSpan(noteScroll, 4);

            KycNote1 = new Label
            {
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 0, 0, 0)
            };
            KycNote1.SetBinding(Label.TextProperty, "KYCNote");
            if (Device.RuntimePlatform == Device.iOS)
            {
                KycNote1.FontSize = 12;
            }
            noteScroll.Content = KycNote1;
            formGrid.Children.Add(noteScroll);

            contentGrid.Children.Add(formGrid);

            LoginPageLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = Color.FromHex("#1777CE")
            };
            Grid.SetRow(LoginPageLoder, 1);
            Grid.SetColumn(LoginPageLoder, 0);
            LoginPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsShowLoadrPage");
            LoginPageLoder.SetBinding(VisualElement.IsVisibleProperty, "IsShowLoadrPage");
            contentGrid.Children.Add(LoginPageLoder);

            MainGrid.Children.Add(contentGrid);
            mainLayout.Children.Add(MainGrid);
            Content = mainLayout;
        }

        private static string Translate(string key)
        {
            // ProvideValue is called directly with a null service provider, so each text is
            // resolved once, when the popup is built.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static void AddTapHandler(View view, EventHandler handler)
        {
            // A new recognizer per view, so each view raises only its own handler.
            var tap = new TapGestureRecognizer();
            tap.Tapped += handler;
            view.GestureRecognizers.Add(tap);
        }

        private static Image CreateDocumentImage(int column, Thickness margin)
        {
            var image = new Image
            {
                Aspect = Aspect.Fill,
                Source = "AddFiles",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 120,
                WidthRequest = 120,
                Margin = margin
            };
            // Row 0 is 120 high, matching the image's HeightRequest; spanning two star columns
            // (30+20 of 100) gives each image half the width.
            Grid.SetRow(image, 0);
            Grid.SetColumn(image, column);
            Grid.SetColumnSpan(image, 2);
            return image;
        }

        private static Label CreateDocumentLabel(int column, string text)
        {
            var label = new Label
            {
                FontSize = 14,
                Text = text,
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            Grid.SetRow(label, 1);
            Grid.SetColumn(label, column);
            Grid.SetColumnSpan(label, 2);
            return label;
        }

        private static Image CreateDeleteIcon(int column)
        {
            var image = new Image
            {
                Source = "delete",
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            // Row 1 shares the caption's column pair; the icon takes the narrow column (1 or 3),
            // end-aligned beside the caption.
            Grid.SetRow(image, 1);
            Grid.SetColumn(image, column);
            return image;
        }

        private static NativeEntry CreateDocumentEntry(int row, string bindingPath, string placeholderKey)
        {
            var entry = new NativeEntry { IsShowBGC = true };
            Grid.SetRow(entry, row);
            Grid.SetColumn(entry, 0);
            Grid.SetColumnSpan(entry, 4);
            // Text binds two-way by the Entry default, so typed values flow back to the bound
            // property.
            entry.SetBinding(Entry.TextProperty, bindingPath);
            entry.Placeholder = Translate(placeholderKey);
            entry.VerticalOptions = LayoutOptions.CenterAndExpand;
            entry.HorizontalOptions = LayoutOptions.FillAndExpand;
            entry.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            entry.FontSize = 16;
            entry.TextColor = Color.Black;
            entry.IsBorderless = true;
            entry.Margin = new Thickness(10, 0, 10, 0);
            return entry;
        }
    }
}

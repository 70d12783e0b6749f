/*
 * Builds the card images for the game table's dealing. DealCards creates ten identical Image
 * views, stores them in the page's DealCards1 to DealCards10 members and adds each to
 * MainGridLayout. All ten share one grid cell, one size and one image binding, so they start as a
 * single invisible stack. Any code that moves or shows them reads them through those members, so
 * DealCards must run before that code, once MainGridLayout exists.
 */
using DLToolkit.Forms.Controls;
using ZenraVel.Effects;
using ZenraVel.Helpers;
using ZenraVel.Models;
using ZenraVel.Popup;
using ZenraVel.Popup.GameOver;
using ZenraVel.Popup.Result;
using ZenraVel.PreloadingTask;
using ZenraVel.ViewModels.GameTables;
using ZenraVel.ViewModels.MessageBox;
using ZenraVel.Views.Store;
using Rg.Plugins.Popup.Services;
using RoundedBoxView.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ZenraVel.Views.GameTables
{
    public partial class GameTable : ContentPage
    {
        /// <summary>
        /// Each call adds ten new images. The DealCards members then point at the newest set, while
        /// images from earlier calls stay in the grid.
        /// </summary>
        public void DealCards()
        {
            // At 32 by 47, centred in its cell, each card keeps that size whatever the cell's
            // size. Opacity 0 hides the card until other code raises it, and zero translation
            // places it at the cell centre.
            DealCards1 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            // The binding has no explicit source, so it resolves against the image's
            // BindingContext. Once the image is added to the grid, that context is inherited from
            // MainGridLayout. All ten cards read the same TableDealCard value and change together
            // when it changes.
            DealCards1.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            // Row 0 with a span of 2 and column 0 makes the card cover the first two rows of the
            // first column. Every card uses the same cell, so all ten overlap exactly.
            Grid.SetRow(DealCards1, 0);
            Grid.SetRowSpan(DealCards1, 2);
            Grid.SetColumn(DealCards1, 0);
            // Grid children draw in insertion order, so each later card sits on top of the earlier
            // ones. DealCards10 ends up uppermost.
            MainGridLayout.Children.Add(DealCards1);

            // This card is configured the same as DealCards1; only its reference and its place in
            // the drawing order differ.
            DealCards2 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards2.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards2, 0);
            Grid.SetRowSpan(DealCards2, 2);
            Grid.SetColumn(DealCards2, 0);
            MainGridLayout.Children.Add(DealCards2);

            DealCards3 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards3.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards3, 0);
            Grid.SetRowSpan(DealCards3, 2);
            Grid.SetColumn(DealCards3, 0);
            MainGridLayout.Children.Add(DealCards3);

            DealCards4 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards4.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards4, 0);
            Grid.SetRowSpan(DealCards4, 2);
            Grid.SetColumn(DealCards4, 0);
            MainGridLayout.Children.Add(DealCards4);

            DealCards5 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards5.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards5, 0);
            Grid.SetRowSpan(DealCards5, 2);
            Grid.SetColumn(DealCards5, 0);
            MainGridLayout.Children.Add(DealCards5);

            DealCards6 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards6.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards6, 0);
            Grid.SetRowSpan(DealCards6, 2);
            Grid.SetColumn(DealCards6, 0);
            MainGridLayout.Children.Add(DealCards6);

            DealCards7 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards7.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards7, 0);
            Grid.SetRowSpan(DealCards7, 2);
            Grid.SetColumn(DealCards7, 0);
            MainGridLayout.Children.Add(DealCards7);

            DealCards8 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards8.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards8, 0);
            Grid.SetRowSpan(DealCards8, 2);
            Grid.SetColumn(DealCards8, 0);
            MainGridLayout.Children.Add(DealCards8);

            DealCards9 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards9.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards9, 0);
            Grid.SetRowSpan(DealCards9, 2);
            Grid.SetColumn(DealCards9, 0);
            MainGridLayout.Children.Add(DealCards9);

            // This is the last of the ten identical cards, and the final image added to the grid
            // by this method.
            DealCards10 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards10.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards10, 0);
            Grid.SetRowSpan(DealCards10, 2);
            Grid.SetColumn(DealCards10, 0);
            // The method ends with no animation or visibility change, so all ten cards stay hidden
            // until other code acts on them.
            MainGridLayout.Children.Add(DealCards10);
        }
    }
}

/*
 * Builds the whole popup once, in its constructor, from App.TableInfoPopupVM, so it shows those
 * values as they were when it opened. Each detail becomes a header and value label pair in one row
 * of a two-column grid through AddRow. The grid then sits under the title and close icon, over a
 * stretched background image.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Droid.Views.CocossharpGameTable.Popup
{
    // The table's state now (App.TableInfoPopupVM after GetTableDetails): blinds, hand, pot, watchers and each seated player's chips.
    public class TableInfoViewPopup : PopupPage
    {
        /// <summary>
        /// Rows appear in the order of the AddRow calls: the four table figures first, then the
        /// players in list order.
        /// </summary>
        Grid grdDetails = new Grid { RowSpacing = 2, Margin = new Thickness(15, 5) };

        public TableInfoViewPopup()
        {
            // Any exception, for example from a null Players list, is only logged. The popup then
            // has no content, because Content is assigned last.
            try
            {
                var vm = App.TableInfoPopupVM;
                Image ImgClosePopup = new Image { Source = AnimationCLS.Icon_PopupPageClose, WidthRequest = 40, HeightRequest = 40, HorizontalOptions = LayoutOptions.End };
                // A tap pops the top popup without animation.
                ImgClosePopup.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => PopupNavigation.Instance.PopAsync(false)) });
                AddRow("Blinds", vm.Blinds);
                AddRow("Hand", "#" + vm.HandNo);
                // Pot and chips show two decimals: 12.5 shows as "12.50".
                AddRow("Pot", vm.Pot.ToString("0.00"));
                AddRow("Watchers", vm.Watchers.ToString());
                foreach (TableInfoPlayer ObjPlayer in vm.Players)
                    AddRow(ObjPlayer.Seat + ". " + ObjPlayer.PlayerName, ObjPlayer.PlayerChips.ToString("0.00"));
                Content = new Grid
                {
                    VerticalOptions = LayoutOptions.Center, Margin = 20,
                    Children =
                    {
                        new Image { Source = AnimationCLS.Icon_PopupBackground, Aspect = Aspect.Fill },
                        new StackLayout { Children = { new Label { Text = vm.TableName + " Details", TextColor = Color.FromHex("#B9B9B9"), FontSize = 20, HorizontalOptions = LayoutOptions.Center }, ImgClosePopup, grdDetails } }
                    }
                };
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableInfoViewPopup " + ex.Message);
            }
        }

        void AddRow(string Header, string Value)
        {
            // The new row's index is the current row count: with four rows already present, the
            // next pair goes into row 4, header in column 0 and value in column 1.
            int Row = grdDetails.RowDefinitions.Count;
            grdDetails.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdDetails.Children.Add(new Label { Text = Header, TextColor = Color.WhiteSmoke, FontSize = 16 }, 0, Row);
            grdDetails.Children.Add(new Label { Text = Value, TextColor = Color.WhiteSmoke, FontSize = 15 }, 1, Row);
        }
    }
}

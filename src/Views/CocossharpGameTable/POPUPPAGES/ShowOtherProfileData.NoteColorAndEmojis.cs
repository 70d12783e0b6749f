/*
 * Copies a player's stored note from a shared per-user dictionary into the view model, with blank
 * defaults when none exists, and builds the emoji grid's item template.
 */
using System.Threading.Tasks;
using DLToolkit.Forms.Controls;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.GameTables.SubViews;
using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
	public partial class ShowOtherProfileData : PopupPage, System.IDisposable
	{
		private async Task GetPlayerCodeData()
		{
			try
			{
				// Notes are keyed by the viewed user's id; a missing key resets each note field so
				// no earlier profile's values remain.
				if (ZenraVel.UtilityClasses.SettingsImplementationChanges.ObjPlayerNote.ContainsKey(vm.lblUserId))
				{
					IsExists = true;
					PlayerNoteDetails PlayerNoteData = ZenraVel.UtilityClasses.SettingsImplementationChanges.ObjPlayerNote[vm.lblUserId];
					vm.NoteColorCode = PlayerNoteData.PlayerColorCode;

					// An empty code means no colour was chosen, so it shows as transparent.
					if (vm.NoteColorCode != "")
					{
						vm.PlayerCodeColor = Color.FromHex(vm.NoteColorCode);
					}
					else
					{
						vm.PlayerCodeColor = Color.Transparent;
					}

					// The checkbox and view model get the same mute flag.
					vm.IsPlayerMute = chkMutePlayer.IsChecked = PlayerNoteData.IsMutePlayer;

					if (PlayerNoteData.PlayerTagText != "")
					{
						vm.TagText = PlayerNoteData.PlayerTagText;
					}
					else
					{
						vm.TagText = "";
					}
				}
				else
				{
					IsExists = false;
					vm.NoteColorCode = "";
					vm.PlayerCodeColor = Color.Transparent;
					vm.TagText = "";
					vm.IsPlayerMute = false;
				}
			}
			catch (System.Exception ex)
			{
				// Errors are logged and swallowed, keeping any fields already set.
				ModCommon.TraceLog("Error ShowOtherProfileData GetPlayerCodeData " + ex.Message + ex.StackTrace);
			}
		}

		private DataTemplate CreateEmojiItemTemplate()
		{
			// Each emoji sits in one 50-unit-high cell, its image bound to the item's Value.
			return new DataTemplate(() =>
			{
				Grid grid = new Grid();
				grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
				grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(50, GridUnitType.Star) });

				Image image = new Image()
				{
					Margin = new Thickness(5),
				};
				Grid.SetRow(image, 0);
				Grid.SetColumn(image, 0);
				image.SetBinding(Image.SourceProperty, "Value");

				grid.Children.Add(image);
				return grid;
			});
		}
	}
}

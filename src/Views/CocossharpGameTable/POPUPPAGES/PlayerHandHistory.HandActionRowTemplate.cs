/*
 * Builds, entirely in code, one row of a hand-history list: a single-row grid with six
 * proportional columns holding two images and three labels. Each control is bound to a property of
 * the grid's binding context, and most bindings pass through a converter. FindResource looks up
 * each converter by key, first in the elements held in parentValues and then in the application's
 * resources. Every call to LoadDataTemplate creates a fresh grid.
 */
namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
public partial class PlayerHandHistory : global::Rg.Plugins.Popup.Pages.PopupPage, global::System.IDisposable
{

	private sealed partial class HandActionTemplates
	{
		internal sealed partial class HandActionRowTemplate
		{
			/// <summary>
			/// Called once per row that needs a view, so no controls are shared between rows. A
			/// converter key that FindResource cannot resolve throws out of this method, and the
			/// row is never built.
			/// </summary>
			internal object LoadDataTemplate()
			{
				// The one row is fixed at 20 units tall. With a Padding of 4 on every side, the
				// whole grid measures 28 units when its content fits.
				var row = new global::Xamarin.Forms.RowDefinition { Height = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("20") };
				// The star weights add up to 100 (15+35+15+15+10+10), so each one is a percentage
				// of the width left after padding. For example, the nickname column gets 35%.
				var positionColumn = new global::Xamarin.Forms.ColumnDefinition { Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("15*") };
				var nicknameColumn = new global::Xamarin.Forms.ColumnDefinition { Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("35*") };
				var actionColumn = new global::Xamarin.Forms.ColumnDefinition { Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("15*") };
				var amountColumn = new global::Xamarin.Forms.ColumnDefinition { Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("15*") };
				var creditColumn = new global::Xamarin.Forms.ColumnDefinition { Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("10*") };
				var lastColumn = new global::Xamarin.Forms.ColumnDefinition { Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("10*") };
				var grid = new global::Xamarin.Forms.Grid {
					ColumnSpacing = 0d,
					RowSpacing = 0d,
					Padding = new global::Xamarin.Forms.Thickness(4d)
				};
				// Each grid gets its own name scope, so names created inside one row never clash
				// with names in another row.
				var nameScope = new global::Xamarin.Forms.Internals.NameScope();
				global::Xamarin.Forms.Internals.NameScope.SetNameScope(grid, nameScope);
				grid.RowDefinitions.Add(row);
				grid.ColumnDefinitions.Add(positionColumn);
				grid.ColumnDefinitions.Add(nicknameColumn);
				grid.ColumnDefinitions.Add(actionColumn);
				grid.ColumnDefinitions.Add(amountColumn);
				grid.ColumnDefinitions.Add(creditColumn);
				grid.ColumnDefinitions.Add(lastColumn);

				var positionImage = new global::Xamarin.Forms.Image {
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.StartAndExpand,
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
					Margin = new global::Xamarin.Forms.Thickness(0d, 0d, 5d, 0d)
				};
				global::Xamarin.Forms.Grid.SetRow(positionImage, 0);
				global::Xamarin.Forms.Grid.SetColumn(positionImage, 0);

				var nicknameLabel = new global::Xamarin.Forms.Label {
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.StartAndExpand,
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
					FontSize = 12
				};
				global::Xamarin.Forms.Grid.SetRow(nicknameLabel, 0);
				global::Xamarin.Forms.Grid.SetColumn(nicknameLabel, 1);

				var actionImage = new global::Xamarin.Forms.Image {
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.StartAndExpand,
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
					Margin = new global::Xamarin.Forms.Thickness(0d, 0d, 5d, 0d)
				};
				global::Xamarin.Forms.Grid.SetRow(actionImage, 0);
				global::Xamarin.Forms.Grid.SetColumn(actionImage, 2);

				var amountLabel = new global::Xamarin.Forms.Label {
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.StartAndExpand,
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
					FontSize = 12
				};
				global::Xamarin.Forms.Grid.SetRow(amountLabel, 0);
				global::Xamarin.Forms.Grid.SetColumn(amountLabel, 3);
				// The amount spans columns 3 and 4 (15+10 = 25%), and the credit label below spans
				// columns 4 and 5 (10+10 = 20%). Both therefore cover column 4. The amount aligns
				// to the start and the credit to the end, which keeps them at opposite edges of
				// their spans.
				global::Xamarin.Forms.Grid.SetColumnSpan(amountLabel, 2);

				var creditLabel = new global::Xamarin.Forms.Label {
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.EndAndExpand,
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
					FontSize = 12,
					Margin = new global::Xamarin.Forms.Thickness(0d, 0d, 5d, 0d)
				};
				global::Xamarin.Forms.Grid.SetRow(creditLabel, 0);
				global::Xamarin.Forms.Grid.SetColumn(creditLabel, 4);
				global::Xamarin.Forms.Grid.SetColumnSpan(creditLabel, 2);

				// These bindings set no Source, so they resolve against whatever BindingContext
				// the grid receives. The converters are fetched now, while the template is being
				// built, not when the binding updates.
				positionImage.SetBinding(global::Xamarin.Forms.Image.SourceProperty,
					new global::Xamarin.Forms.Binding("PlayerPosition", converter: (global::Xamarin.Forms.IValueConverter)FindResource("HHPlayerPosition")));
				grid.Children.Add(positionImage);

				// The same ActionType-based colour converter drives the nickname, amount and
				// credit colours. Each use triggers its own FindResource lookup.
				nicknameLabel.SetBinding(global::Xamarin.Forms.Label.TextColorProperty,
					new global::Xamarin.Forms.Binding("ActionType", converter: (global::Xamarin.Forms.IValueConverter)FindResource("HHWinnerTextColor")));
				nicknameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty,
					new global::Xamarin.Forms.Binding("Nickname"));
				grid.Children.Add(nicknameLabel);

				actionImage.SetBinding(global::Xamarin.Forms.Image.SourceProperty,
					new global::Xamarin.Forms.Binding("ActionType", converter: (global::Xamarin.Forms.IValueConverter)FindResource("HHPlayerAction")));
				grid.Children.Add(actionImage);

				// StringFormat applies to the converter's output. A numeric output such as 3.14159
				// is shown as "3.14", while a string output passes through unchanged.
				amountLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty,
					new global::Xamarin.Forms.Binding("ActionAmount", converter: (global::Xamarin.Forms.IValueConverter)FindResource("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
				amountLabel.SetBinding(global::Xamarin.Forms.Label.TextColorProperty,
					new global::Xamarin.Forms.Binding("ActionType", converter: (global::Xamarin.Forms.IValueConverter)FindResource("HHWinnerTextColor")));
				grid.Children.Add(amountLabel);

				creditLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty,
					new global::Xamarin.Forms.Binding("PlayerCurrentCredit", converter: (global::Xamarin.Forms.IValueConverter)FindResource("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
				creditLabel.SetBinding(global::Xamarin.Forms.Label.TextColorProperty,
					new global::Xamarin.Forms.Binding("ActionType", converter: (global::Xamarin.Forms.IValueConverter)FindResource("HHWinnerTextColor")));
				grid.Children.Add(creditLabel);

				return grid;
			}

			/// <summary>
			/// Resolves a resource key the way a static resource lookup would: first the parents in
			/// parentValues, in order, then the current application.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					// The first parent whose Resources contain the key wins. Entries that are not
					// VisualElements, or that have no Resources, are skipped.
					foreach (var parent in parentValues)
					{
						if (parent is global::Xamarin.Forms.VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
							return value;
					}
				}
				// Used only when no parent holds the key. Application.Current can be null, and
				// then this step is skipped.
				var application = global::Xamarin.Forms.Application.Current;
				if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out var appValue))
					return appValue;
				// Throwing here, instead of returning null, makes a missing converter fail when
				// the row is built rather than leaving a binding that silently has no converter.
				throw new global::System.Collections.Generic.KeyNotFoundException("StaticResource not found for key " + key);
			}
		}
	}
}
}

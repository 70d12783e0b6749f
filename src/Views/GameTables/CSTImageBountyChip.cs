/*
 * A small grid that lays a numeric label over an image, with both bound to this control's own
 * properties. It shows itself while its value is positive, and otherwise it hides and snaps back
 * to DefaultX/DefaultY. Changes that come from a binding reach the show/hide logic through the
 * property-changed callback, which reassigns the CLR property.
 */
using System;
using ZenraVel.UtilityClasses;
using Xamarin.Forms;

namespace ZenraVel.Views.GameTables
{
    internal class CSTImageBountyChip : Grid, IDisposable
	{
		/// <summary>
		/// The callback sends binding-driven changes into the PlayerChipValue setter. The setter's
		/// SetValue then repeats an equal value, so the callback does not fire a second time.
		/// </summary>
		public static readonly BindableProperty PlayerChipProperty = BindableProperty.Create(
			propertyName: "PlayerChipValue",
			returnType: typeof(double),
			declaringType: typeof(CSTImageBountyChip),
			defaultValue: 0.00,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: (bindable, oldValue, newValue) => ((CSTImageBountyChip)bindable).PlayerChipValue = (double)newValue);

		public static readonly BindableProperty PlayerChipSourceProperty = BindableProperty.Create(
			propertyName: "PlayerChipSource",
			returnType: typeof(string),
			declaringType: typeof(CSTImageBountyChip),
			defaultValue: "deskchip",
			defaultBindingMode: BindingMode.OneWay);

		/// <summary>
		/// The home translation that is restored whenever the value drops to zero or below. Callers
		/// must set it before that happens.
		/// </summary>
		public double DefaultX, DefaultY;
		private Image PlayerChip;
		private Label ChipCount;



		public CSTImageBountyChip()
		{
			try
			{
				PlayerChip = new Image
				{
					Aspect = Aspect.AspectFit,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};

				ChipCount = new Label
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.Black,
					FontSize = 8,
					Margin = new Thickness(0, 0, 0, 0)
				};


				// Both bindings resolve against this control because BindingContext is set to
				// itself below. The label shows the raw double, so 2.5 appears as "2.5".
				ChipCount.SetBinding(Label.TextProperty, "PlayerChipValue");
				PlayerChip.SetBinding(Image.SourceProperty, "PlayerChipSource");

				Children.Add(PlayerChip);
				Grid.SetRow(PlayerChip, 0);
				Children.Add(ChipCount);
				Grid.SetRow(ChipCount, 0);

				WidthRequest = 40;
				HeightRequest = 18;

				BindingContext = this;


			}
			catch (Exception fail)
			{

			}
		}

		public double PlayerChipValue
		{
			get { return (double)GetValue(PlayerChipProperty); }
			set
			{
                SetValue(PlayerChipProperty, value);

                try
                {

                    // Each one-millisecond animation only applies its assignment through the
                    // animation system. A second call with the same handle name replaces one that
                    // is still running on this view.
                    if (PlayerChipValue > 0)
                    {
						this.Animate("SHOWBOUNTYCHIP", new Animation((v) =>
						{
							this.IsVisible = true;
						}, 0, 1), 1, 1);
					}
                    else
                    {
						this.Animate("HIDEBOUNTYCHIP", new Animation((v) =>
						{
							this.IsVisible = false;
						}, 0, 1), 1, 1);

						this.Animate("HIDEBOUNTYCHIPX", new Animation((v) =>
						{
							this.TranslationX = DefaultX;
						}, 0, 1), 1, 1);

						this.Animate("HIDEBOUNTYCHIPY", new Animation((v) =>
						{
							this.TranslationY = DefaultY;
						}, 0, 1), 1, 1);
					}

                }
                catch (Exception fail)
                {
					ModCommon.TraceLog(string.Format("CSTImageBountyChip - PlayerChipValue {0} {1}", fail.Message, fail.StackTrace));
				}

			}
		}


		public string PlayerChipSource
		{
			get { return (string)GetValue(PlayerChipSourceProperty); }
			set { SetValue(PlayerChipSourceProperty, value); }
		}

		~CSTImageBountyChip()
		{
			Dispose();
		}

		/// <summary>
		/// Runs when a child of this grid is removed, not when the chip leaves its parent. It
		/// clears both child references, but the children stay in the grid.
		/// </summary>
		protected override void OnRemoved(View view)
		{
			base.OnRemoved(view);
			Dispose();
		}


		protected virtual void Dispose(bool disposing)
		{
			try
			{
				PlayerChip = null;
				ChipCount = null;
			}
			catch (Exception fail)
			{

			}
		}

		public void Dispose()
		{
			try
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
			catch (Exception fail)
			{

			}
		}

	}
}

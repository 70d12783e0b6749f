/*
 * Builds the whole popup in code: a full-screen overlay grid centres a panel taking 94% of the
 * width and 60% of the height. The panel stacks a header, a scrollable list of options and a
 * footer holding Back and Save buttons. Each option puts two images in the same cell, one fully
 * opaque and one transparent, beside a translated label, and taps on any of the three go to one
 * handler.
 */
#pragma warning disable CS0109 // Suppress "he member does not hide an inherited member; the new keyword is not required"

using System;
using ZenraVel.LanguageHelpers;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.ActionButton;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using RoundedBoxView.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.Profile {
	public partial class GeneralSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage {

		private void InitializeComponent() {
			CloseWhenBackgroundIsClicked = false;
			HasKeyboardOffset = false;
			BackgroundColor = Color.FromRgba(7, 8, 10, 153);
			Animation = new ScaleAnimation {
				PositionIn = MoveAnimationOptions.Center,
				PositionOut = MoveAnimationOptions.Center,
				ScaleIn = 1d,
				ScaleOut = 1d,
				DurationIn = 200,
				DurationOut = 200,
				EasingIn = Easing.SinOut,
				EasingOut = Easing.SinIn,
				HasBackgroundAnimation = true
			};

			var mainGrid = new Grid { RowSpacing = 0d, ColumnSpacing = 0d };
			mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
			mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
			mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

			var popupGrid = new Grid();
			Place(popupGrid, 1, 1);
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

			var backgroundImage = new Image { Aspect = Aspect.Fill };
			Place(backgroundImage, 0, 0, 3, 4);
			backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
			popupGrid.Children.Add(backgroundImage);

			var headerImage = new Image { Aspect = Aspect.Fill };
			Place(headerImage, 0, 0, 1, 4);
			headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
			popupGrid.Children.Add(headerImage);

			lblGnrlSettHeader = new Label {
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			Place(lblGnrlSettHeader, 0, 0, 1, 4);
			lblGnrlSettHeader.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
			lblGnrlSettHeader.Text = Translate("lblGnrlSettHeader");
			lblGnrlSettHeader.FontSize = 20d;
			popupGrid.Children.Add(lblGnrlSettHeader);

			ImgClosePopup = new Image {
				WidthRequest = 40d,
				HeightRequest = 40d,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(5d, 5d, 5d, 9d)
			};
			Place(ImgClosePopup, 0, 1, 1, 3);
			ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
			AddTap(ImgClosePopup, OnBtnClosePopup);
			popupGrid.Children.Add(ImgClosePopup);

			var scrollView = new ScrollView {
				BackgroundColor = Color.Transparent,
				Margin = new Thickness(10d, 0d, 10d, 4d)
			};
			Place(scrollView, 1, 0, 1, 4);

			var contentGrid = new Grid { RowSpacing = 0d, ColumnSpacing = 0d };
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(120) });
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

			var resetImage = new Image {
				Source = "IconReset",
				WidthRequest = 30d,
				HeightRequest = 30d,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Start
			};
			Place(resetImage, 0, 0);
			AddTap(resetImage, OnResetButton);
			contentGrid.Children.Add(resetImage);

			var logoutGrid = new Grid { RowSpacing = 0d, ColumnSpacing = 0d, Padding = new Thickness(0d) };
			Place(logoutGrid, 1, 0);
			logoutGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			logoutGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
			logoutGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12, GridUnitType.Star) });
			logoutGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(88, GridUnitType.Star) });

			logoutGrid.Children.Add(CreateBorder(2));

			lbllogout = new Label();
			Place(lbllogout, 0, 0, 1, 2);
			lbllogout.Text = Translate("lbllogout");
			lbllogout.FontSize = 15d;
			lbllogout.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
			lbllogout.HorizontalOptions = LayoutOptions.Start;
			lbllogout.VerticalOptions = LayoutOptions.Start;
			lbllogout.Margin = new Thickness(5d, 5d, 0d, 0d);
			logoutGrid.Children.Add(lbllogout);

			ExitBtn = CreateCheckBox("CheckBox1", 1d, 1, OnExitBtnClick);
			logoutGrid.Children.Add(ExitBtn);
			ExitBtn1 = CreateCheckBox("CheckBox2", 0d, 1, OnExitBtnClick);
			logoutGrid.Children.Add(ExitBtn1);
			lblExit = CreateOptionLabel("lbllogoutconsider", 1, OnExitBtnClick);
			logoutGrid.Children.Add(lblExit);

			contentGrid.Children.Add(logoutGrid);

			var optionsGrid = new Grid { RowSpacing = 0d, ColumnSpacing = 0d, Padding = new Thickness(0d) };
			Place(optionsGrid, 3, 0);
			optionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12, GridUnitType.Star) });
			optionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(88, GridUnitType.Star) });
			optionsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
			optionsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
			optionsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

			optionsGrid.Children.Add(CreateBorder(3));

			DisableBtn = CreateCheckBox("CheckBox1", 1d, 0, OnDisableBtnClick);
			optionsGrid.Children.Add(DisableBtn);
			DisableBtn1 = CreateCheckBox("CheckBox2", 0d, 0, OnDisableBtnClick);
			optionsGrid.Children.Add(DisableBtn1);
			lblPopuppg = CreateOptionLabel("lblPopuppg", 0, OnDisableBtnClick);
			optionsGrid.Children.Add(lblPopuppg);

			EnableSponsorBtn = CreateCheckBox("CheckBox1", 1d, 1, OnEnableSponsorBtnClick);
			optionsGrid.Children.Add(EnableSponsorBtn);
			EnableSponsorBtn1 = CreateCheckBox("CheckBox2", 0d, 1, OnEnableSponsorBtnClick);
			optionsGrid.Children.Add(EnableSponsorBtn1);
			lblEnblspsrlnk = CreateOptionLabel("lblEnblspsrlnk", 1, OnEnableSponsorBtnClick);
			optionsGrid.Children.Add(lblEnblspsrlnk);

			BinvitationBtn = CreateCheckBox("CheckBox1", 1d, 2, OnBinvitationBtnClick);
			optionsGrid.Children.Add(BinvitationBtn);
			BinvitationBtn1 = CreateCheckBox("CheckBox2", 0d, 2, OnBinvitationBtnClick);
			optionsGrid.Children.Add(BinvitationBtn1);
			lblBlkInvite = CreateOptionLabel("lblBlkInvite", 2, OnBinvitationBtnClick);
			optionsGrid.Children.Add(lblBlkInvite);

			contentGrid.Children.Add(optionsGrid);
			scrollView.Content = contentGrid;
			popupGrid.Children.Add(scrollView);

			ImgFooterBG = new Image { Aspect = Aspect.Fill, Margin = new Thickness(1d) };
			Place(ImgFooterBG, 2, 0, 1, 4);
			ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
			popupGrid.Children.Add(ImgFooterBG);

			LblBack = new SubmitImage {
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 164d,
				HeightRequest = 40d,
				HorizontalOptions = LayoutOptions.Center
			};
			Place(LblBack, 2, 1);
			LblBack.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
			LblBack.LabelText = Translate("LblBack");
			LblBack.SetValue(SubmitImage.RegularScaleProperty, 1d);
			LblBack.SetValue(SubmitImage.PressedScaleProperty, 0.9);
			LblBack.Completed += CancelHandle_TouchCompleted;
			popupGrid.Children.Add(LblBack);

			lblSaveButton = new SubmitImage {
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 164d,
				HeightRequest = 40d,
				HorizontalOptions = LayoutOptions.Center
			};
			Place(lblSaveButton, 2, 2);
			lblSaveButton.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
			lblSaveButton.LabelText = Translate("lblSaveButton");
			lblSaveButton.SetValue(SubmitImage.RegularScaleProperty, 1d);
			lblSaveButton.SetValue(SubmitImage.PressedScaleProperty, 0.9);
			lblSaveButton.Completed += Handle_TouchCompleted;
			popupGrid.Children.Add(lblSaveButton);

			mainGrid.Children.Add(popupGrid);

			var mainLayout = new RelativeLayout();
			RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height));
			RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width));
			mainLayout.Children.Add(mainGrid);
			Content = mainLayout;
		}

		/// <summary>
		/// Spans are set only when greater than one, so the grid's default of one stays; for
		/// example, Place(image, 0, 0, 3, 4) covers every panel row and column.
		/// </summary>
		private static void Place(View view, int row, int column, int rowSpan = 1, int columnSpan = 1) {
			Grid.SetRow(view, row);
			Grid.SetColumn(view, column);
			if (rowSpan > 1) {
				Grid.SetRowSpan(view, rowSpan);
			}
			if (columnSpan > 1) {
				Grid.SetColumnSpan(view, columnSpan);
			}
		}

		private static void AddTap(View view, EventHandler handler) {
			var tap = new TapGestureRecognizer();
			tap.Tapped += handler;
			view.GestureRecognizers.Add(tap);
		}

		/// <summary>
		/// Resolves the key through TranslateExtension with no service provider and casts the
		/// result to string.
		/// </summary>
		private static string Translate(string key) {
			return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
		}

		/// <summary>
		/// The transparent fill leaves only a grey 1-unit outline, drawn across both columns and
		/// the given number of rows.
		/// </summary>
		private static RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView CreateBorder(int rowSpan) {
			var border = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.Transparent
			};
			Place(border, 0, 0, rowSpan, 2);
			border.SetValue(RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderColorProperty, Color.FromRgb(87, 87, 87));
			border.SetValue(RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderThicknessProperty, 1);
			border.SetValue(RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 3d);
			return border;
		}

		/// <summary>
		/// The image sits in column 0, the 12-star column.
		/// </summary>
		private static Image CreateCheckBox(string source, double opacity, int row, EventHandler tapped) {
			var image = new Image {
				Source = source,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				Opacity = opacity,
				WidthRequest = 25d,
				HeightRequest = 25d,
				Margin = new Thickness(10d, 0d, -10d, 0d)
			};
			Place(image, row, 0);
			AddTap(image, tapped);
			return image;
		}

		/// <summary>
		/// The label goes in column 1, the same row as its image pair.
		/// </summary>
		private static Label CreateOptionLabel(string key, int row, EventHandler tapped) {
			var label = new Label();
			Place(label, row, 1);
			label.Text = Translate(key);
			label.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
			label.VerticalOptions = LayoutOptions.Center;
			label.HorizontalOptions = LayoutOptions.Start;
			AddTap(label, tapped);
			return label;
		}
	}
}

/*
 * Picks one of two row templates for each chat message by its IsIncoming flag. The same factory
 * builds both templates, and they differ only in their horizontal side. Each row stacks a small
 * gray time-and-name label above the word-wrapped text, whose size and colour are bound from the
 * message.
 */
using Xamarin.Forms;
using ZenraVel.Models;

namespace ZenraVel.CustomCells
{
    // Player Chat's rows: the others' messages on the left with their name, mine on the right.
    public class MyDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Both templates are built once per selector and reused for every row, so a row's side is
        /// the only thing the choice changes.
        /// </summary>
        readonly DataTemplate IncomingTemplate = CreateTemplate(LayoutOptions.Start), OutgoingTemplate = CreateTemplate(LayoutOptions.End);

        static DataTemplate CreateTemplate(LayoutOptions Side) => new DataTemplate(() =>
        {
            var lblTime = new Label { FontSize = 10, TextColor = Color.Gray, HorizontalOptions = Side };
            lblTime.SetBinding(Label.TextProperty, "TimeNPlayerName");
            var lblText = new Label { HorizontalOptions = Side, LineBreakMode = LineBreakMode.WordWrap };
            lblText.SetBinding(Label.TextProperty, "Text");
            lblText.SetBinding(Label.FontSizeProperty, "ChatFontSize");
            lblText.SetBinding(Label.TextColorProperty, "PlayerChatColor");
            return new ViewCell { View = new StackLayout { Margin = new Thickness(8, 2), Spacing = 0, Children = { lblTime, lblText } } };
        });

        /// <summary>
        /// The cast expects every item to be a Message; any other item type throws
        /// InvalidCastException.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) => ((Message)item).IsIncoming ? IncomingTemplate : OutgoingTemplate;
    }
}

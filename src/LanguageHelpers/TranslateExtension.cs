using System;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenraVel.Droid;

namespace ZenraVel.LanguageHelpers
{
    // {i18n:Translate Text=key}: the text of the key in the app's string table (AppResources), in the app's language (Plugin.Multilingual).
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return "";
            return AppResources.ResourceManager.GetString(Text, AppResources.Culture ?? CrossMultilingual.Current.CurrentCultureInfo) ?? Text;
        }
    }
}

namespace ZenraVel.LanguageHelpers
{
    public static class TranslateString
    {
        // "key".Translate(): the key's text in the app's string table, as {i18n:Translate key} gives it.
        public static string Translate(this string key)
        {
            // There is no XAML context here, so ProvideValue gets null and the key goes in Text.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}

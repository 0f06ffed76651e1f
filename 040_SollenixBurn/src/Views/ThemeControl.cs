/*
 * Base user control that applies the current theme colors, on its first Loaded event, to the
 * dictionaries a subclass returns; a null or empty result applies nothing.
 */
using System.Windows;
using System.Windows.Controls;
using Sollenix.Burn.Misc;

namespace Sollenix.Burn.Views
{
    public abstract class ThemeControl:UserControl
    {
        protected ThemeControl()
        {
            Loaded += OnLoaded;
        }

        protected abstract ResourceDictionary[] GetThemeDictionaries();

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes the theme apply once, even if the control is loaded again.
            Loaded -= OnLoaded;
            
            var dictionaries = GetThemeDictionaries();
            if (dictionaries is null || dictionaries.Length == 0)
            {
                return;
            }
            
            foreach (var resDic in dictionaries)
            {
                ThemeUtils.SetTheme(resDic);
            }
        }
    }
}

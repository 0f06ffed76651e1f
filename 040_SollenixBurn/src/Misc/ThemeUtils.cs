 /*
  * Picks the light or dark color dictionary from the Windows theme and swaps it into resource
  * dictionaries. SetMainTheme or ApplyTheme stores the chosen Uri in shared static state. SetTheme
  * later writes that Uri into a dictionary's first merged dictionary, so one of the first two must
  * run before SetTheme.
  */
 using System;
 using System.Collections.Generic;
 using System.Windows;
 using SolleNix.Utils.Base.Utils;
 using SolleNix.Utils.UI.Wpf;

namespace Sollenix.Burn.Misc
{
    static class ThemeUtils
    {
        /// <summary>
        /// Every dictionary passed to SetTheme must hold its color dictionary at merged index 0.
        /// </summary>
        private const int COLOR_RES_DIC_INDEX = 0;
        private const string COLOR_FILE_NAME = "Colors.xaml";
        private const string DARK_COLOR_FILE_NAME = "ColorsDark.xaml";
        private const string COLOR_STYLE_PATH = "/Sollenix.Burn;component/Resources/{0}";
        
        private static Uri m_ResUri;

        private static readonly Dictionary<Theme, Uri> THEME_URI_ID =
            new()
            {
                [Theme.Light] = new Uri(string.Format(COLOR_STYLE_PATH, COLOR_FILE_NAME), UriKind.RelativeOrAbsolute),
                [Theme.Dark] = new Uri(string.Format(COLOR_STYLE_PATH, DARK_COLOR_FILE_NAME), UriKind.RelativeOrAbsolute),
            };

        internal static Theme GetTheme()
        {
            return WindowsTools.IsLightTheme ? Theme.Light : Theme.Dark;
        }
        
        internal static void SetTheme(ResourceDictionary dictionary)
        {
            dictionary.MergedDictionaries[COLOR_RES_DIC_INDEX].Source = m_ResUri;
        }

        internal static void SetMainTheme()
        {
            var currentTheme = GetTheme();

            // A theme with no entry leaves the previously stored Uri in place.
            if (THEME_URI_ID.TryGetValue(currentTheme, out var uri))
            {
                m_ResUri = uri;
            }

            // The message box helper gets the same theme, plus the window title and the current UI
            // culture.
            MessageBoxEx.UpdateProperties(currentTheme, Properties.Resources.MainWindowTitle, System.Threading.Thread.CurrentThread.CurrentUICulture);
        }

        internal static void SetMainTheme(Window window)
        {
            WpfUtils.SetDispatcher(window.Dispatcher);
            SetMainTheme();
        }
        
        public static void ApplyTheme(Theme theme)
        {
            if (THEME_URI_ID.TryGetValue(theme, out var uri))
            {
                m_ResUri = uri;
            }
        }
    }
}

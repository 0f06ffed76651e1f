/*
 * Offers a fixed set of theme choices for the settings UI. Themes maps each theme id to its
 * localized name, and GeneralSettingsThemes holds the instances for ids 0 and 1. The static
 * constructor appends id 2 only when UxResolver.IsExtensionLoaded is true. Instances can be
 * created only inside the class, and each one looks up its name once when it is built.
 */
using System.Collections.Generic;

namespace Sollenix.UI.Model
{
    /// <summary>
    /// Theme UI model
    /// </summary>
    public class GeneralSettingsThemeUI
    {
        /// <summary>
        /// This must stay above GeneralSettingsThemes because static field initializers run in text
        /// order. If it were moved below, building the list would index a null dictionary and the
        /// type would fail to initialize.
        /// </summary>
        private static readonly Dictionary<int, string> Themes =
            new Dictionary<int, string>()
            {
                {0, UiResources.Theme_Dark},
                {1, UiResources.Theme_Blue},
                {2, UiResources.Theme_White}
            };

        /// <summary>
        /// All themes
        /// </summary>
        public static readonly List<GeneralSettingsThemeUI> GeneralSettingsThemes =
            new List<GeneralSettingsThemeUI>()
            {
                new GeneralSettingsThemeUI(0),
                new GeneralSettingsThemeUI(1)
            };

        private readonly string name;
        private readonly int id;

        static GeneralSettingsThemeUI()
        {
            if (UxResolver.IsExtensionLoaded)
                GeneralSettingsThemes.Add(new GeneralSettingsThemeUI(2));
        }

        private GeneralSettingsThemeUI(int themeId)
        {
            // An id with no entry in Themes throws KeyNotFoundException.
            name = Themes[themeId];
            id = themeId;
        }

        /// <summary>
        /// Theme identifier
        /// </summary>
        public int ThemeId
        {
            get { return id; }
        }

        /// <summary>
        /// String representation of UI model
        /// </summary>
        /// <returns>String representation of UI model</returns>
        public override string ToString()
        {
            return name;
        }
    }
}

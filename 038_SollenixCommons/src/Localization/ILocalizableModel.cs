using System.Collections.Generic;

namespace Sollenix.Commons.Localization
{
    /// <summary>
    /// Localization model interface.
    /// </summary>
    public interface ILocalizableModel
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the localizations.
        /// </summary>
        List<LocalizationItem> Localizations { get; set; }
    }
}

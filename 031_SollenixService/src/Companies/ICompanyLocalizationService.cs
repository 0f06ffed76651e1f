using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Companies
{
    /// <summary>
    /// Service that provides localization of companies information
    /// </summary>
    public interface ICompanyLocalizationService
    {
        /// <summary>
        /// Gets the localized description.
        /// </summary>
        /// <param name="company">The company.</param>
        /// <returns>Ready to be displayed description. Empty string if it doesn't exist</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        string GetLocalizedDescription(Company company);
    }
}

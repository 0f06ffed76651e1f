using Sollenix.UI.Model;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Stored filtering log view preferences.
    /// </summary>
    public interface IClientUserPreferencesFilteringLogService
    {
        /// <summary>
        /// AssociatedShownType flags may be combined.
        /// </summary>
        AssociatedShownType AssociatedShownType { get; set; }

        /// <summary>
        /// AssociatedShownPartyType flags may be combined; AllParty is a separate bit.
        /// </summary>
        AssociatedShownPartyType AssociatedShownPartyType { get; set; }

        /// <summary>
        /// Gets or sets adden details ui width sproption.
        /// </summary>
        double FilteringLogDetailsWidthFraction { get; set; }

        /// <summary>
        /// Normalizes the stored window values.
        /// </summary>
        void SetNormalWindowStates();
    }
}

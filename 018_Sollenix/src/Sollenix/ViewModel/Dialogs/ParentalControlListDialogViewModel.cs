namespace Sollenix.ViewModel.Dialogs
{
#region Using

using System.Runtime.CompilerServices;
using SolleNix.Utils.UI.Wpf;
using Sollenix.UI.Model;
using Sollenix.UI.Service;

#endregion

/// <summary>
/// Base view model for black and white list of allowed/blocked domains in ParentalControl setting.
/// </summary>
public abstract class ParentalControlListDialogViewModel : CollectionDialogViewModel<ParentalControlListedDomainUI>
{
    private readonly IClientSettingsService settingsService;

    /// <summary>
    /// Base view model for black and white list of allowed/blocked trusted domains in ParentalControl setting.
    /// </summary>
    /// <param name="settingsService">Common client settings service.</param>
    /// <param name="parentViewModel">Parent viewmodel.</param>
    /// <param name="dialogChain">The chain of configuration dialogs.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected ParentalControlListDialogViewModel(IClientSettingsService settingsService, ViewModelBase parentViewModel = null, DialogChain dialogChain = null)
        : base(parentViewModel, dialogChain)
    {
        this.settingsService = settingsService;
    }

    /// <summary>
    /// Gets ParentalControlSettings.
    /// </summary>
    protected ParentalControlSettingsUI ParentalControlSettingsUI
    {
        // Read through the settings service on every access, so it always reflects the service's
        // current ProtectionSettingsUI rather than a copy taken at construction.
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return this.settingsService.ProtectionSettingsUI.ParentalControlSettings; }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override ParentalControlListedDomainUI GetT(string source)
    {
        // Builds one list entry per source string, with the string used as the domain exactly as
        // given.
        return new ParentalControlListedDomainUI { Domain = source };
    }
}
}

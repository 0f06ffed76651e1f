namespace Sollenix.ViewModel.Dialogs
{
#region Using

using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SolleNix.Utils.UI.Wpf;
using Sollenix.UI.Model;
using Sollenix.UI.Service;

#endregion

/// <summary>
/// Represents the list of URL parameters stripped in Stealth mode setting.
/// </summary>
public class StealthUrlParametersViewModel : CollectionDialogViewModel<StealthUrlParameterUI>
{
    private readonly IClientSettingsService settingsService;

    /// <summary>
    /// Base view model for urls parameters setting.
    /// </summary>
    /// <param name="parentViewModel">Parent viewmodel.</param>
    /// <param name="dialogChain">The chain of configuration dialogs.</param>
    /// <param name="settingsService">Common client settings service.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public StealthUrlParametersViewModel(ViewModelBase parentViewModel, DialogChain dialogChain, IClientSettingsService settingsService)
        : base(parentViewModel, dialogChain)
    {
        this.settingsService = settingsService;
    }

    public override string DisplayName { [MethodImpl(MethodImplOptions.NoInlining)] get { return "StealthUrlParametersViewDialog"; } }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override System.Collections.Generic.List<string> GetList()
    {
        // If the service or any settings link is null, an empty list is returned, so the dialog
        // opens with no entries instead of throwing.
        return settingsService?.ProtectionSettingsUI?.StealthModeSettings?.StrippedUrlParameters ?? new List<string>();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void SetList(List<string> list)
    {
        // Every link in this chain is dereferenced, so all must be non-null when saving. The list
        // instance itself is stored, not a copy.
        this.settingsService.ProtectionSettingsUI.StealthModeSettings.StrippedUrlParameters = list;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override StealthUrlParameterUI GetT(string source)
    {
        // Each source string becomes one entry, with the string used as the parameter exactly as
        // given.
        return new StealthUrlParameterUI { Parameter = source };
    }
}
}

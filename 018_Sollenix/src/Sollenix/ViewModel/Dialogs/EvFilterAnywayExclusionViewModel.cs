/*
 * Binds the inherited exclusion-editing dialog to the EvFilterAnywayExclusions list in the network
 * settings by overriding how that list is read and written.
 */
using System.Collections.ObjectModel;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using SolleNix.Utils.UI.Wpf;

namespace Sollenix.ViewModel.Dialogs
{
    public class EvFilterAnywayExclusionViewModel : ExclusionViewModel
    {
        public EvFilterAnywayExclusionViewModel(ViewModelBase parentViewModel,
            DialogChain dialogChain, IClientSettingsService settingsService) : base(parentViewModel, dialogChain, settingsService)
        {
            // The title comes from localized resources rather than a literal string.
            DialogTitle = Resources.EvFilterAnywayExclusionsDialogTitle;
        }

        public override string DisplayName
        {
            get { return "EvFilterAnywayExclusionsView"; }
        }

        protected override void SaveExclusions(ObservableCollection<HttpsExclusionUI> newCollection)
        {
            // Assigns the new collection in place of the stored one instead of editing it.
            NetworkSettingsUI.EvFilterAnywayExclusions = newCollection;
        }

        protected override ObservableCollection<HttpsExclusionUI> GetExclusions()
        {
            // Returns the stored collection itself, not a copy.
            return NetworkSettingsUI.EvFilterAnywayExclusions;
        }
    }
}

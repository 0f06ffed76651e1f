using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using SolleNix.Sciter.Types;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.Service;
using TinyMessenger;

namespace Sollenix.ViewModel.Dialogs
{
    /// <summary>
    /// The filter editor's "add filter" dialog (FilterSubscriptionsDialog): the lists of the editor's
    /// type that are not installed yet, found by name; the ones the user ticks are installed, and
    /// for the annoyance lists among them the user is asked for consent.
    /// </summary>
    public class FilterSubscriptionsDialogViewModel : DialogViewModel
    {
        private readonly IClientFilterSubscriptionService m_FilterSubscriptionService;
        private readonly IClientAnnoyancesConsentDialogService m_AnnoyancesConsentDialogService;
        private readonly Action<ViewModelBase> m_ShowDialog;
        private readonly FilterSubscriptionType m_FilterSubscriptionType;
        private string m_SearchText;

        public FilterSubscriptionsDialogViewModel(IClientFilterSubscriptionService filterSubscriptionService,
            IClientAnnoyancesConsentDialogService annoyancesConsentDialogService,
            ListCollectionView availableToInstallSubscriptions,
            Action<ViewModelBase> showDialog,
            FilterSubscriptionType filterSubscriptionType,
            IMappingService<AnnoyancesBlockingSettings> annoyancesBlockingSettingsMappingService,
            ITinyMessengerHub hub)
            : base(null)
        {
            m_FilterSubscriptionService = filterSubscriptionService;
            m_AnnoyancesConsentDialogService = annoyancesConsentDialogService;
            m_ShowDialog = showDialog;
            m_FilterSubscriptionType = filterSubscriptionType;
            Filters = availableToInstallSubscriptions;
        }

        public override string DisplayName => Resources.FilterSubscriptionsDialogTitle;

        /// <summary>
        /// The lists that can be installed, grouped
        /// </summary>
        public ListCollectionView Filters { get; }

        /// <summary>
        /// Shows only the lists whose name holds the text (any case)
        /// </summary>
        public string SearchText
        {
            get { return m_SearchText; }
            set
            {
                m_SearchText = value;
                Filters.Filter = string.IsNullOrEmpty(value)
                    ? null
                    : new Predicate<object>(item => ((FilterInstallationInfoUI)item).Name?.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0);
                OnPropertyChanged(nameof(SearchText));
            }
        }

        /// <summary>
        /// Installs the ticked lists and closes the dialog
        /// </summary>
        protected override void Preferred()
        {
            var chosen = Filters.SourceCollection.Cast<FilterInstallationInfoUI>().Where(filter => filter.IsEnabled).ToList();
            if (chosen.Count > 0)
            {
                m_FilterSubscriptionService.InstallFilterSubscriptions(chosen.Select(filter => filter.FilterId).ToList(), m_FilterSubscriptionType, true);
                var toConsent = chosen.Where(filter => filter.FilterSubscriptionGroup?.GroupId == Constants.ANNOYANCES_GROUP_ID).ToList();
                if (toConsent.Count > 0)
                {
                    m_AnnoyancesConsentDialogService.ShowFiltersConsentDialog(toConsent);
                }
            }

            Close();
        }

        protected override void Close()
        {
            m_ShowDialog?.Invoke(null);
        }
    }
}

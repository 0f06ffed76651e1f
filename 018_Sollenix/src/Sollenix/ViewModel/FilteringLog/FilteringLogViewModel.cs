using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Input;
using Microsoft.Win32;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Network;
using SolleNix.Utils.UI.Wpf;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.UI.Command;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using TinyMessenger;

namespace Sollenix.ViewModel.FilteringLog
{
    /// <summary>
    /// The filtering log window's data context (FilteringLogView): the records the filtering log
    /// service publishes while the window is open, the selected record that the details tabs
    /// follow, and import, export and rule adding through <see cref="IClientFilteringLogService"/>.
    /// </summary>
    public class FilteringLogViewModel : ViewModelBase
    {
        private const string RECORDS_FILE_FILTER = "JSON (*.json)|*.json";

        private readonly IClientFilteringLogService m_FilteringLogService;
        private readonly ITinyMessengerHub m_Hub;
        private readonly TinyMessageSubscriptionToken m_NewRecordsToken;

        private LogRecordUI m_SelectedRecord;
        private bool m_IsDetailsPanelVisible;
        private ICommand m_ImportRecordsCommand;
        private ICommand m_ExportRecordsCommand;

        /// <summary>
        /// The last rule added from the log; records are checked against it as they are shown
        /// </summary>
        private string m_PostApplyRule;

        public FilteringLogViewModel(IClientFilteringLogService filteringLogService, ITinyMessengerHub hub)
        {
            m_FilteringLogService = filteringLogService;
            m_Hub = hub;
            Records = new ObservableCollection<LogRecordUI>();
            DetailsViewModels = new List<FilteringLogDetailsViewModelBase>
            {
                new GeneralFilteringLogDetailsViewModel(ShowAddingRuleDialog, ExportRecords, ViewOriginalCertificate),
                new NetworkFilteringLogDetailsViewModel(),
                new PreviewFilteringLogDetailsViewModel(),
                new HtmlFilteringLogDetailsViewModel()
            };
            foreach (var details in DetailsViewModels)
            {
                PropertyChanged += details.OnSelectedRecordChanged;
            }

            m_NewRecordsToken = m_Hub.Subscribe<NewLogRecordUIMessage>(OnNewRecords);
            // The service sends records only while a log window wants them.
            m_FilteringLogService.SetFilteringLogStatus(true);
        }

        /// <inheritdoc />
        public override string DisplayName => nameof(FilteringLogViewModel);

        /// <summary>
        /// Records shown in the log, oldest first
        /// </summary>
        public ObservableCollection<LogRecordUI> Records { get; }

        /// <summary>
        /// The details tabs of the selected record
        /// </summary>
        public List<FilteringLogDetailsViewModelBase> DetailsViewModels { get; }

        /// <summary>
        /// Set while imported records replace the log, until the view has scrolled to the first
        /// </summary>
        public bool IsImporting { get; set; }

        /// <summary>
        /// The first record of the last import
        /// </summary>
        public LogRecordUI FirstImportedRecord { get; private set; }

        public LogRecordUI SelectedRecord
        {
            get { return m_SelectedRecord; }
            set
            {
                if (m_SelectedRecord == value)
                {
                    return;
                }

                m_SelectedRecord = value;
                OnPropertyChanged(nameof(SelectedRecord));
            }
        }

        public bool IsDetailsPanelVisible
        {
            get { return m_IsDetailsPanelVisible; }
            set
            {
                if (m_IsDetailsPanelVisible == value)
                {
                    return;
                }

                m_IsDetailsPanelVisible = value;
                OnPropertyChanged(nameof(IsDetailsPanelVisible));
            }
        }

        public ICommand ImportRecordsCommand => m_ImportRecordsCommand ?? (m_ImportRecordsCommand = new DelegateCommand(ImportRecords));

        public ICommand ExportRecordsCommand => m_ExportRecordsCommand ?? (m_ExportRecordsCommand = new DelegateCommand(() => ExportRecords(Records.ToList())));

        /// <summary>
        /// Replaces the log with the records of a file exported before
        /// </summary>
        public void ImportRecords(string path)
        {
            var records = m_FilteringLogService.ImportRecords(path);
            if (records == null || records.Count == 0)
            {
                return;
            }

            IsImporting = true;
            FirstImportedRecord = records[0];
            SelectedRecord = null;
            Records.Clear();
            foreach (var record in records)
            {
                Records.Add(record);
            }
        }

        /// <summary>
        /// Checks the shown records against the rule last added from the log
        /// </summary>
        public void UpdatePostAppliedRecords()
        {
            if (string.IsNullOrEmpty(m_PostApplyRule))
            {
                return;
            }

            m_FilteringLogService.UpdatePostApplyRules(Records.ToArray(), m_PostApplyRule);
        }

        private void OnNewRecords(NewLogRecordUIMessage message)
        {
            if (message.NewRecords == null)
            {
                return;
            }

            WpfUtils.RunOnUiThread(() =>
            {
                foreach (var record in message.NewRecords)
                {
                    Records.Add(record);
                }
            });
        }

        private void ImportRecords()
        {
            var dialog = new OpenFileDialog { Filter = RECORDS_FILE_FILTER };
            if (dialog.ShowDialog() == true)
            {
                ImportRecords(dialog.FileName);
            }
        }

        private void ExportRecords(List<LogRecordUI> records)
        {
            var dialog = new SaveFileDialog { Filter = RECORDS_FILE_FILTER };
            if (dialog.ShowDialog() == true)
            {
                m_FilteringLogService.ExportRecords(dialog.FileName, records);
            }
        }

        /// <summary>
        /// Adds the rule the service generates for the selected record (its first template with
        /// the required and suggested options) to the user rules; the service's templates already
        /// tell blocking from unblocking by the record's state.
        /// </summary>
        private void ShowAddingRuleDialog(bool isBlocking)
        {
            var record = SelectedRecord;
            if (record == null)
            {
                return;
            }

            var templates = m_FilteringLogService.GetGeneratedRuleTemplates(record.RequestId, record.RequestArgId, record.Type);
            if (templates?.Templates == null || templates.Templates.Count == 0)
            {
                Logger.Info("No rule templates for request {0} (blocking: {1})", record.RequestId, isBlocking);
                return;
            }

            var rule = m_FilteringLogService.GetGeneratedRule(templates.Templates[0], templates.RequiredOptions | templates.SuggestedOptions);
            var filterType = record.Type == ContentType.Dns ? FilterSubscriptionType.Dns : FilterSubscriptionType.Standard;
            m_FilteringLogService.AddUserFilterRule(rule, RustConstants.UserFilterId, filterType);
            m_PostApplyRule = rule;
            UpdatePostAppliedRecords();
        }

        private void ViewOriginalCertificate()
        {
            var data = SelectedRecord == null ? null : m_FilteringLogService.GetOriginalCertificateData(SelectedRecord.ConnectionId);
            if (data == null || data.Length == 0)
            {
                return;
            }

            X509Certificate2UI.DisplayCertificate(new X509Certificate2(data));
        }

        protected override void OnDispose()
        {
            m_Hub.Unsubscribe<NewLogRecordUIMessage>(m_NewRecordsToken);
            foreach (var details in DetailsViewModels)
            {
                PropertyChanged -= details.OnSelectedRecordChanged;
            }

            m_FilteringLogService.SetFilteringLogStatus(false);
            base.OnDispose();
        }
    }
}

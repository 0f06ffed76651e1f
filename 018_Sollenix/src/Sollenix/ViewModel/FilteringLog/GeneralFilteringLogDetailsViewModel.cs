using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Sollenix.UI;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using SolleNix.Utils.UI.Wpf;
using ICSharpCode.AvalonEdit.Document;
using UiResources = Sollenix.UI.Properties.Resources;

namespace Sollenix.ViewModel.FilteringLog
{
    /// <inheritdoc />
    public class GeneralFilteringLogDetailsViewModel : FilteringLogDetailsViewModelBase
    {
        /// <summary>
        /// Command to block http(s) request
        /// </summary>
        private ICommand m_BlockRequestCommand;

        /// <summary>
        /// Command to unblock http(s) request
        /// </summary>
        private ICommand m_UnblockRequestCommand;

        /// <summary>
        /// Command to export records
        /// </summary>
        private ICommand m_ExportRecordsCommand;

        /// <summary>
        /// Command to view original certificate
        /// </summary>
        private ICommand m_ViewOriginalCertificateCommand;

        /// <summary>
        /// Action to show adding rule dialog
        /// </summary>
        private readonly Action<bool> m_ShowAddingRuleDialogAction;

        /// <summary>
        /// Action to export records
        /// </summary>
        private readonly Action<List<LogRecordUI>> m_ExportRecordsAction;

        /// <summary>
        /// Action to view original certificate
        /// </summary>
        private readonly Action m_ViewOriginalCertificateAction;

        /// <summary>
        /// AvalonEdit document for text preview
        /// </summary>
        private TextDocument m_TextPreviewDocument;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="showAddingRuleDialogAction">Action to show adding rule dialog callback</param>
        /// <param name="exportRecordsAction">Action to export records callback</param>
        /// <param name="viewOriginalCertificateAction">Action to view original certificate</param>
        public GeneralFilteringLogDetailsViewModel(Action<bool> showAddingRuleDialogAction,
            Action<List<LogRecordUI>> exportRecordsAction,
            Action viewOriginalCertificateAction)
        {
            // The commands invoke these callbacks directly, so each must be non-null.
            m_ShowAddingRuleDialogAction = showAddingRuleDialogAction;
            m_ExportRecordsAction = exportRecordsAction;
            m_ViewOriginalCertificateAction = viewOriginalCertificateAction;
        }

        /// <inheritdoc />
        public override string DisplayName => UiResources.GeneralFilteringLogRecordDetailsTab;

        /// <inheritdoc />
        public override void OnSelectedRecordChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base call copies the new record from the sender first, so the getter raised
            // below reads the current record and not the previous one.
            base.OnSelectedRecordChanged(sender, e);

            // Other property changes on the filtering log leave the preview as it is.
            if (e.PropertyName != nameof(SelectedRecord))
            {
                return;
            }

            // TextPreviewDocument has no setter, so this notification is the only thing that makes
            // the bound editor read it again for the new record.
            OnPropertyChanged(nameof(TextPreviewDocument));
        }

        /// <summary>
        /// Command to block http(s) request 
        /// </summary>
        public ICommand BlockRequestCommand => m_BlockRequestCommand ?? (m_BlockRequestCommand = new DelegateCommand(BlockRequest));

        /// <summary>
        /// Command to unblock http(s) request
        /// </summary>
        public ICommand UnblockRequestCommand => m_UnblockRequestCommand ?? (m_UnblockRequestCommand = new DelegateCommand(UnblockRequest));

        /// <summary>
        /// Command to export records
        /// </summary>
        public ICommand ExportRecordsCommand => m_ExportRecordsCommand ?? (m_ExportRecordsCommand = new DelegateCommand(ExportRecords));

        /// <summary>
        /// Command to view original certificate
        /// </summary>
        public ICommand ViewOriginalCertificateCommand => m_ViewOriginalCertificateCommand ?? (m_ViewOriginalCertificateCommand = new DelegateCommand(ViewOriginalCertificate));


        /// <summary>
        /// Export record Command callback
        /// </summary>
        private void ExportRecords()
        {
            // The export callback takes a list, so the single selected record is wrapped in a
            // one-item list.
            m_ExportRecordsAction.Invoke(new List<LogRecordUI> { SelectedRecord });
        }

        /// <summary>
        /// Block request Command callback
        /// </summary>
        private void BlockRequest()
        {
            // The shared dialog callback gets true to build a blocking rule and false to build an
            // unblocking one.
            m_ShowAddingRuleDialogAction.Invoke(true);
        }

        /// <summary>
        /// Unblock request Command callback
        /// </summary>
        private void UnblockRequest()
        {
            m_ShowAddingRuleDialogAction.Invoke(false);
        }

        /// <summary>
        /// ViewOriginalCertificate Command callback
        /// </summary>
        private void ViewOriginalCertificate()
        {
            m_ViewOriginalCertificateAction.Invoke();
        }

        /// <summary>
        /// Gets text preview document
        /// </summary>
        public TextDocument TextPreviewDocument
        {
            get
            {
                // With no record or no content the editor gets null and shows nothing. The cached
                // document keeps its old text but is not returned.
                if (SelectedRecord == null || String.IsNullOrEmpty(SelectedRecord.ElementContent))
                {
                    return null;
                }

                if (m_TextPreviewDocument == null)
                {
                    // One document is reused for every selection. An undo limit of 0 keeps each
                    // text replacement from piling up undo history.
                    m_TextPreviewDocument = new TextDocument { UndoStack = { SizeLimit = 0 } };
                }

                // The text is reassigned on every read, so each binding read replaces the content.
                m_TextPreviewDocument.Text = SelectedRecord.ElementContent;
                return m_TextPreviewDocument;
            }
        }
    }
}

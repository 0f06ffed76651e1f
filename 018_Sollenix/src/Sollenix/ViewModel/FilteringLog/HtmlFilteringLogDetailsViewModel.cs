/*
 * Supplies the HTML filtering log preview tab with an AvalonEdit document of the selected record's
 * element content. A change of SelectedRecord raises notification for TextPreviewDocument, and the
 * getter reuses one cached TextDocument, overwriting its text on every read.
 */
namespace Sollenix.ViewModel.FilteringLog
{
    using ICSharpCode.AvalonEdit.Document;

    using System.ComponentModel;

    public class HtmlFilteringLogDetailsViewModel : PreviewFilteringLogDetailsViewModel
    {
        private TextDocument m_TextPreviewDocument;

        public override string DisplayName => "FilteringLog.PreviewTab.DisplayName";

        public override void OnSelectedRecordChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnSelectedRecordChanged(sender, e);

            // Other property changes still reach the base handler but don't refresh the preview.
            if (e.PropertyName != nameof(this.SelectedRecord))
            {
                return;
            }

            this.OnPropertyChanged(nameof(this.TextPreviewDocument));
        }

        public override TextDocument TextPreviewDocument
        {
            get
            {
                // A missing record or empty content yields null rather than an empty document.
                if (this.SelectedRecord == null || string.IsNullOrEmpty(this.SelectedRecord.ElementContent))
                {
                    return null;
                }

                if (this.m_TextPreviewDocument == null)
                {
                    // An undo size limit of 0 means replaced preview text is never kept for undo.
                    this.m_TextPreviewDocument = new TextDocument {UndoStack = {SizeLimit = 0}};
                }

                this.m_TextPreviewDocument.Text = this.SelectedRecord.ElementContent;

                return this.m_TextPreviewDocument;
            }
        }
    }
}

using System.Windows.Input;
using Sollenix.UI;
using Sollenix.UI.Command;
using UiResources = Sollenix.UI.Properties.Resources;

namespace Sollenix.ViewModel.FilteringLog
{
    /// <inheritdoc />
    public class NetworkFilteringLogDetailsViewModel : FilteringLogDetailsViewModelBase
    {

        /// <summary>
        /// Command to switch visibility of request headers list
        /// </summary>
        private ICommand m_SwitchRequestHeadersViewCommand;
        
        /// <summary>
        /// Command to switch visibility of response headers list
        /// </summary>
        private ICommand m_SwitchResponseHeadersViewCommand;

        /// <summary>
        /// Whether request headers source is shown instead of formatted list
        /// </summary>
        private bool m_IsViewRequestHeadersSource = true;

        /// <summary>
        /// Whether response headers source is shown instead of formatted list
        /// </summary>
        private bool m_IsViewResponseHeadersSource = true;

        /// <summary>
        /// Show that Header List is empty
        /// </summary>
        public bool IsResponseHeadersListEmpty
        {
            get
            {
                // A missing record or a null header collection counts as empty, the same as a
                // collection with no items.
                if (SelectedRecord == null || SelectedRecord.ResponseHeaders == null)
                {
                    return true;
                }

                return SelectedRecord.ResponseHeaders.Count == 0;
            }
        }

        /// <summary>
        /// Show that Header List is empty
        /// </summary>
        public bool IsRequestHeadersListEmpty
        {
            get
            {
                // Same rule as for response headers: null record or null collection counts as
                // empty.
                if (SelectedRecord == null || SelectedRecord.RequestHeaders == null)
                {
                    return true;
                }

                return SelectedRecord.RequestHeaders.Count == 0;
            }
        }
        
        /// <summary>
        /// Command to switch visibility of request headers list
        /// </summary>
        public ICommand SwitchRequestHeadersViewCommand => m_SwitchRequestHeadersViewCommand ?? (m_SwitchRequestHeadersViewCommand = new DelegateCommand(SwitchRequestHeadersView));

        /// <summary>
        /// Command to switch visibility of response headers list
        /// </summary>
        public ICommand SwitchResponseHeadersViewCommand => m_SwitchResponseHeadersViewCommand ?? (m_SwitchResponseHeadersViewCommand = new DelegateCommand(SwitchResponseHeadersView));
        
        /// <summary>
        /// Switch visibility of request headers list
        /// </summary>
        private void SwitchRequestHeadersView()
        {
            // Goes through the property setter, not the field, so the view is notified of the
            // toggle.
            IsViewRequestHeadersSource = !IsViewRequestHeadersSource;
        }
        
        /// <summary>
        /// Switch visibility of response headers list
        /// </summary>
        private void SwitchResponseHeadersView()
        {
            IsViewResponseHeadersSource = !IsViewResponseHeadersSource;
        }
        
        /// <summary>
        /// Gets or sets whether show request headers source or formatted list
        /// </summary>
        public bool IsViewRequestHeadersSource
        {
            // Starts true, so the raw source is shown first. Nothing in this class resets it when
            // the record changes, so the choice carries over between records.
            get => m_IsViewRequestHeadersSource;
            set
            {
                // Raises the change notification even when the value is unchanged.
                m_IsViewRequestHeadersSource = value;
                OnPropertyChanged(nameof(IsViewRequestHeadersSource));
            }
        }
        
        /// <summary>
        /// Gets or sets whether show response headers source or formatted list
        /// </summary>
        public bool IsViewResponseHeadersSource
        {
            get => m_IsViewResponseHeadersSource;
            set
            {
                // Raises the change notification even when the value is unchanged, as for request
                // headers.
                m_IsViewResponseHeadersSource = value;
                OnPropertyChanged(nameof(IsViewResponseHeadersSource));
            }
        }

        /// <inheritdoc />
        public override string DisplayName => UiResources.NetworkFilteringLogRecordDetailsTab;
    }
}

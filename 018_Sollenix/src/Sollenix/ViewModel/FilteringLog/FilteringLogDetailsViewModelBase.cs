using System.ComponentModel;
using System.Windows;
using Sollenix.UI;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using SolleNix.Utils.UI.Wpf;

namespace Sollenix.ViewModel.FilteringLog
{
    /// <inheritdoc />
    public abstract class FilteringLogDetailsViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Currently selected record in Filtering log tab
        /// </summary>
        private LogRecordUI m_SelectedRecord;

        /// <summary>
        /// Gets or sets selected record in filtering log grid
        /// </summary>
        public LogRecordUI SelectedRecord
        {
            get { return m_SelectedRecord; }
            set
            {
                // Compares references, so selecting the same record again raises no notification.
                if (m_SelectedRecord == value)
                {
                    return;
                }

                m_SelectedRecord = value;

                OnPropertyChanged(nameof(SelectedRecord));
            }
        }

        /// <summary>
        /// Selected record in FilteringLog changed callback
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        public virtual void OnSelectedRecordChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the log's selected record is copied here.
            if (e.PropertyName != nameof(SelectedRecord))
            {
                return;
            }

            // The sender must be a FilteringLogViewModel, otherwise the cast throws.
            SelectedRecord = ((FilteringLogViewModel)sender).SelectedRecord;
        }
    }
}

/*
 * Backs the log tab by showing the log records held by the shared StatisticsController through a
 * CollectionViewSource, sorted newest first and filtered by search text matched against each
 * record's URL or status. The log level, the logging switch and clearing the log all act directly
 * on that controller. Changes raise a property-changed notification under a shared update key.
 * Commands wrap the toggle, clear and search-reset actions and are created on first access.
 * Initialize picks a default log level only when the service controller is connected.
 */
namespace Sollenix.ViewModel
{
    using System;
    using System.ComponentModel;
    using System.Windows.Data;
    using System.Windows.Input;

    using Sollenix.Command;
    using Sollenix.UI.Controllers;

    /// <summary>
    /// Provides log data for tab control
    /// </summary>
    public sealed class LogViewModel : ViewModelBase
    {
        #region Fields
        private CollectionViewSource logRecordsViewSource;
        private string searchText;
        private UI.Model.LogLevelUI selectedLogLevel;

        private DelegateCommand clearLogCommand;
        private ICommand switchLogEnabledCommand;
        private ICommand _resetSearchFilterCommand;
        #endregion

        #region Constructor

        /// <inheritdoc/> 
        protected override void Initialize()
        {
            if (ServiceController.Instance.IsConnected)
            {
                // Uses the first entry of LogLevels as the default; when not connected the field
                // keeps its default value.
                selectedLogLevel = ServiceController.Instance.StatisticsController.LogLevels[0];
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Name of tab
        /// </summary>
        public override string DisplayName { get { return Resources.Resources.LogTabHeader; } }

        /// <summary>
        /// Provides log records
        /// </summary>
        public CollectionViewSource LogRecordsViewSource
        {
            get
            {
                // The source and its view are built once and reused, and the filter is attached to
                // the view when it is created.
                if (logRecordsViewSource == null)
                {
                    this.logRecordsViewSource = new CollectionViewSource { Source = ServiceController.Instance.StatisticsController.LogRecords };
                    logRecordsViewSource.View.Filter = CustomFilter;
                }

                // The sort is cleared and re-added on every read, so the view keeps exactly one
                // descending sort on the date field instead of gaining another one with each
                // binding access.
                logRecordsViewSource.SortDescriptions.Clear();
                logRecordsViewSource.SortDescriptions.Add(new SortDescription(LogViewModelConstants.FIELD_NoSortDateTime, ListSortDirection.Descending));

                return logRecordsViewSource;
            }
        }

        /// <summary>
        /// Selected log level
        /// </summary>
        public UI.Model.LogLevelUI SelectedLogLevel
        {
            get { return selectedLogLevel; } 
            set
            {
                // Compares the underlying LogLevel values, so assigning a different LogLevelUI
                // object with the same level is ignored and neither notifies nor updates the
                // controller.
                if (selectedLogLevel.LogLevel != value.LogLevel)
                {
                    selectedLogLevel = value;
                    OnPropertyChanged(LogViewModelConstants.PROPERTY_UPDATE_LOG_RECORDS);
                    ServiceController.Instance.StatisticsController.LogLevel = selectedLogLevel.LogLevel;
                }
            }
        }

        /// <summary>
        /// Available log levels
        /// </summary>
        public UI.Model.LogLevelUI[] LogLevels
        {
            get { return ServiceController.Instance.StatisticsController.LogLevels; }
        }

        /// <summary>
        /// Status of log of http traffic processing
        /// </summary>
        public bool IsLogEnabled 
        { 
            get
            {
                return ServiceController.Instance.StatisticsController.IsLogEnabled;
            }
            set
            {
                // Writes and notifies only on an actual change; the toggle command always passes a
                // changed value, so it always notifies.
                if (IsLogEnabled != value)
                {
                    ServiceController.Instance.StatisticsController.IsLogEnabled = value;
                    OnPropertyChanged(LogViewModelConstants.PROPERTY_UPDATE_LOG_RECORDS);
                }
            }
        }

        /// <summary>
        /// Text box search filter
        /// </summary>
        public string SearchText
        {
            get { return this.searchText; }
            set
            {
                if (this.searchText != value)
                {
                    searchText = value;
                    OnPropertyChanged(LogViewModelConstants.PROPERTY_UPDATE_LOG_RECORDS);
                    OnPropertyChanged(LogViewModelConstants.PropertySearchText);
                    // Reassigning the Filter delegate makes the view re-evaluate every record
                    // against the new text. Reading LogRecordsViewSource here also creates the
                    // source if it does not exist yet.
                    LogRecordsViewSource.View.Filter = CustomFilter;
                }
            }
        }

        /// <summary>
        /// The status property of visibility of X_Mark
        /// </summary>
        public bool IsResetSearchFilterButtonVisible
        {
            // Any non-empty text counts, including text made only of spaces.
            get { return !(string.IsNullOrEmpty(this.searchText)); }
        }

        /// <summary>
        /// Search is performed according to URL or Status
        /// </summary>
        /// <param name="item">log message from log records </param>
        /// <returns></returns>
        private bool CustomFilter(object item)
        {
            // Items that are not LogRecordUI are always hidden.
            var record = item as UI.Model.LogRecordUI;
            if (record == null)
            {
                return false;
            }

            // Null and empty search text both show every record.
            if (string.IsNullOrEmpty(this.searchText))
            {
                return true;
            }
            else if (string.IsNullOrEmpty(record.Url) || string.IsNullOrEmpty(record.Status))
            {
                return false;
            }
            else if (record.Url.Contains(searchText))
            {
                return true;
            }
            else
            {
                return record.Status.Contains(this.searchText);
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Command - Switch log on or off
        /// </summary>
        public ICommand SwitchLogEnabledCommand
        {
            get
            {
                return switchLogEnabledCommand ?? (switchLogEnabledCommand = new DelegateCommand(() =>
                {
                    // Goes through the property, so its change check and notification apply.
                    IsLogEnabled = !IsLogEnabled;
                }));
            }
        }

        /// <summary>
        /// Command - Clear log
        /// </summary>
        public ICommand ClearLogCommand
        {
            get
            {
                return clearLogCommand ?? (clearLogCommand = new DelegateCommand(
                    () => 
                    { 
                        // Empties the controller's collection directly; the search text and the
                        // selected level stay unchanged.
                        ServiceController.Instance.StatisticsController.LogRecords.Clear(); 
                    }));
            }
        }

        /// <summary>
        /// Command - Reset text-search filter
        /// </summary>
        public ICommand ResetSearchFilterCommand
        {
            get
            {
                return this._resetSearchFilterCommand ?? (this._resetSearchFilterCommand = new DelegateCommand(
                    () =>
                    {
                        // Setting the value through the property raises the notifications and
                        // re-applies the filter. If the text is already null, nothing happens.
                        this.SearchText = null;
                    }));
            }
        }

        #endregion
    }
}

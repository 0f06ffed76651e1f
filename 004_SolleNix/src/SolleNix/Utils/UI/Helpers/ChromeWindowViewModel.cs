namespace SolleNix.Utils.UI.Helpers
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// View model of a window with its own chrome: title, close button text and a close request.
    /// </summary>
    public abstract class ChromeWindowViewModel
    {
        public event EventHandler RequestClose;

        public virtual string DisplayName => null;

        public virtual string CloseButtonString => null;

        protected void OnRequestClose()
        {
            this.RequestClose?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Command that runs the given action.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;

        public RelayCommand(Action<object> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => this.execute(parameter);
    }

    /// <summary>
    /// Text with a privacy-policy table: the content and the headers of its two columns.
    /// </summary>
    public class FormattedTextViewModel
    {
        public string ContentString { get; set; }

        public string Column1Header { get; set; }

        public string Column2Header { get; set; }
    }

    /// <summary>
    /// Localized window texts by key; no text table came with the first commit, so each key gives null.
    /// </summary>
    public static class Text
    {
        public static string Get(string key) => null;
    }
}

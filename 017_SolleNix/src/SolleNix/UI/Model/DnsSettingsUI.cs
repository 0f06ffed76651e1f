using System.ComponentModel;
using Sollenix.UI.Annotations;

namespace Sollenix.UI.Model
{
    /// <summary>
    /// DNS UI settings
    /// </summary>
    public class DnsSettingsUI : INotifyPropertyChanged
    {
        private bool isEnabled;
        private DnsServerUI server;

        /// <summary>
        /// Is DNS filtering enabled
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;

                isEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Selected DNS server
        /// </summary>
        public DnsServerUI SelectedDnsServer
        {
            get { return server; }
            set
            {
                // The comparison is by reference unless DnsServerUI overloads ==, so an equal but
                // distinct server object still raises a notification.
                if (server == value)
                    return;

                server = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Property changed event handler
        /// http://stackoverflow.com/questions/2034855/what-is-the-difference-between-inotifypropertychanged-and-dependencyproperty
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// On property changed event invoker
        /// </summary>
        /// <param name="propertyName">Changed property name</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The handler is copied first so that a subscriber detaching on another thread cannot
            // null the event between the check and the call.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

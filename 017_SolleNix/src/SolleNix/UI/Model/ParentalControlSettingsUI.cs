/*
 * Holds the parental control settings shown in the UI and implements INotifyPropertyChanged
 * through a public event, so bindings and other listeners can subscribe directly. Every setter
 * stores the value and then raises PropertyChanged with its own name, which CallerMemberName
 * supplies. Setters do not compare against the previous value, so they raise the event even when
 * nothing changed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Sollenix.Global.Model.Enums;
using Sollenix.UI.Annotations;

namespace Sollenix.UI.Model
{
    public class ParentalControlSettingsUI : INotifyPropertyChanged
    {
        private bool isSafeSearchEnabled;
        private bool isBlockExecutablesDownloadEnabled;
        private string password;
        private ParentalControlSensitivity sensitivity;
        /// <summary>
        /// These are plain lists, not observable ones, so adding or removing entries raises
        /// nothing; only assigning a new list to Whitelist or Blacklist notifies listeners.
        /// </summary>
        private List<string> whitelist;
        private List<string> blacklist;
        /// <summary>
        /// Replacing this collection notifies through this class; changes to its items are reported
        /// only by the collection's own CollectionChanged.
        /// </summary>
        private ObservableCollection<ParentalControlUserUI> managedUsers;

        public bool IsSafeSearchEnabled
        {
            get { return isSafeSearchEnabled; }
            set
            {
                isSafeSearchEnabled = value;
                OnPropertyChanged();
            }
        }

        public bool IsBlockExecutablesDownloadEnabled
        {
            get { return isBlockExecutablesDownloadEnabled; }
            set
            {
                isBlockExecutablesDownloadEnabled = value;
                OnPropertyChanged();
            }
        }

        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                OnPropertyChanged();
            }
        }

        public ParentalControlSensitivity Sensitivity
        {
            get { return sensitivity; }
            set
            {
                sensitivity = value;
                OnPropertyChanged();
            }
        }

        public List<string> Whitelist
        {
            get { return whitelist; }
            set
            {
                whitelist = value;
                OnPropertyChanged();
            }
        }

        public List<string> Blacklist
        {
            get { return blacklist; }
            set
            {
                blacklist = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ParentalControlUserUI> ManagedUsers
        {
            get { return managedUsers; }
            set
            {
                managedUsers = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Null until a listener subscribes; OnPropertyChanged checks for that before raising it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The local copy keeps the null check and the call on the same delegate even if a
            // listener unsubscribes in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

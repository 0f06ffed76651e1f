/*
 * Bindable record of one user for parental control, made of a name, a separate display name and a
 * protected flag. Each setter stores the value and raises PropertyChanged only when it differs
 * from the stored one, so assigning the same value again stays silent.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Sollenix.UI.Annotations;

namespace Sollenix.UI.Model
{
    public class ParentalControlUserUI : INotifyPropertyChanged
    {
        #region Fields

        private bool _isProtected;
        private string _name;
        private string _displayName;

        #endregion // Fields

        #region Public properties

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (value != _displayName)
                {
                    _displayName = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Name and DisplayName have separate fields, and setting one never updates the other.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsProtected
        {
            get { return _isProtected; }
            set
            {
                if (_isProtected != value)
                {
                    _isProtected = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion // Public properties 

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #region OnPropertyChanged

        /// <summary>
        /// The compiler fills in the property name from the calling setter, so each setter calls
        /// this without an argument. With no subscribers the call does nothing.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion // OnPropertyChanged

        #endregion // INotifyPropertyChanged
    }
}

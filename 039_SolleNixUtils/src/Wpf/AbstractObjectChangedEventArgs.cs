/*
 * Event data with settable old and new values as plain objects; AbstractEditableObject raises
 * ItemEndEdit with a fresh instance, leaving both null.
 */
using System;

namespace SolleNix.Utils.Wpf
{
    public class AbstractObjectChangedEventArgs : EventArgs
    {
        #region Properties

        private object _oldValue;
        private object _newValue;

        public object OldValue
        {
            get { return _oldValue; }
            set { _oldValue = value; }
        }

        public object NewValue
        {
            get { return _newValue; }
            set { _newValue = value; }
        }
        #endregion
    }
}

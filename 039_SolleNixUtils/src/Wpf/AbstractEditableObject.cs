/*
 * Base for objects supporting IEditableObject transactions: BeginEdit snapshots state through the
 * MakeBackup hook, CancelEdit hands that snapshot to RestoreBackup, and EndEdit just closes the
 * edit. Derived classes must override both hooks for cancel to undo anything, since the defaults
 * store null and restore nothing.
 */
using System;
using System.ComponentModel;

namespace SolleNix.Utils.Wpf
{
    public abstract class AbstractEditableObject : AbstractNotifyPropertyChanged, IEditableObject
    {
        private object backupCopy;
        private bool isBeingEdited;

        private bool IsBeingEdited
        {
            get { return isBeingEdited; }
            set { isBeingEdited = value; }
        }

        #region IEditableObject Members

        public virtual void BeginEdit()
        {
            // A nested BeginEdit during an open edit keeps the first backup, so cancel returns to
            // the state before the outermost begin.
            if (!IsBeingEdited)
            {
                backupCopy = MakeBackup();
                IsBeingEdited = true;
            }
        }

        public virtual void EndEdit()
        {
            IsBeingEdited = false;
        }

        public void EndEdit(bool fireItemEndEdit)
        {
            EndEdit();
            if (fireItemEndEdit)
            {
                OnItemEndEdit();
            }
        }

        public virtual void CancelEdit()
        {
            // Cancel without an open edit does nothing, so an old backup is never reapplied.
            if (IsBeingEdited)
            {
                RestoreBackup(backupCopy);
                IsBeingEdited = false;
            }
        }

        #endregion

        #region Abstract part

        protected virtual object MakeBackup()
        {
            return null;
        }

        protected virtual void RestoreBackup(object backupCopy)
        {
        }

        #endregion

        #region Events

        public event EventHandler<AbstractObjectChangedEventArgs> ItemEndEdit;

        protected virtual void OnItemEndEdit()
        {
            if (ItemEndEdit != null)
            {
                ItemEndEdit(this, new AbstractObjectChangedEventArgs());
            }
        }

        #endregion
    }
}

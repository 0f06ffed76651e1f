using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;
using Sollenix.UI;
using Sollenix.UI.Command;
using SolleNix.Utils.Wpf;

namespace Sollenix.ViewModel
{
    public class TextActionMap
    {
        private string _text;
        private Action _action;
        private ICommand _command;

        /// <summary>
        /// Text may be null. With no action, both Action and RawAction stay null, so a binding gets
        /// no command.
        /// </summary>
        public TextActionMap(string text = null, Action action = null)
        {
            Text = text;
            if (action == null) return;

            // The command wraps the same delegate kept in RawAction, so callers can run it
            // directly.
            Action = new DelegateCommand(action);
            RawAction = action;
        }

        public string Text
        {
            get => _text;
            set
            {
                if (value == _text) return;

                _text = value;
            }
        }

        public Action RawAction
        {
            get => _action;
            private set
            {
                if (value == _action) return;

                _action = value;
            }
        }

        public ICommand Action
        {
            get => _command;
            private set
            {
                if (value == _command) return;

                _command = value;
            }
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// Base class for all ViewModel classes in the application.
    /// It provides support for property change notifications 
    /// and has a DisplayName property.  This class is abstract.
    /// </summary>
    public abstract class ViewModelBase : AbstractNotifyPropertyChanged, IDisposable
    {
        #region Constructor

        protected virtual void Initialize()
        { }

        protected ViewModelBase()
        {
            // _isBusy backs IsNotBusy, so every view model starts with IsNotBusy true.
            _isBusy = true;
        }

        /// <summary>
        /// With false, an inner dialog that another one replaces is left undisposed.
        /// </summary>
        protected ViewModelBase(bool forceDisposingUnusedInnerDialog) : this()
        {
            _forceDisposingUnusedInnerDialog = forceDisposingUnusedInnerDialog;
        }

        private readonly bool _forceDisposingUnusedInnerDialog = true;

        #endregion // Constructor

        /// <summary>
        /// Returns the user-friendly name of this object.
        /// Child classes override it to determine the value on-demand.
        /// </summary>
        public abstract string DisplayName { get; }

        /// <summary>
        /// Invoked when the viewmodel gets displayed on the top level of the view.
        /// </summary>
        public virtual void OnShowView()
        {
        }

        public virtual void RefreshProperties()
        {

            // An empty property name tells WPF bindings that every property changed, so all of
            // them read their values again.
            OnPropertyChanged(string.Empty);
        }

        #region Debugging Aides

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. Calls to this
        /// method are omitted in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (!string.IsNullOrEmpty(propertyName) && TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;
                // Otherwise an unknown name passes silently; derived classes opt in to the
                // exception by overriding ThrowOnInvalidPropertyName.
                if (ThrowOnInvalidPropertyName) throw new Exception(msg);
            }
        }
        
        protected virtual bool ThrowOnInvalidPropertyName { get; set; } = false;

        #endregion // Debugging Aides

        private bool _isBusy;

        public bool IsNotBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy == value) return;
                
                _isBusy = value;
                OnPropertyChanged("IsNotBusy");
            }
        }

        private ViewModelBase _innerDialogViewModel;

        public ViewModelBase InnerDialogViewModel
        {
            get => _innerDialogViewModel;
            set
            {
                var oldValue = _innerDialogViewModel;
                _innerDialogViewModel = value;
                // ShowInnerDialog is computed from this field, so it needs its own notification as
                // well.
                OnPropertyChanged("InnerDialogViewModel");
                OnPropertyChanged("ShowInnerDialog");
                // The previous dialog is disposed only after the new one is stored and announced,
                // so bindings have already moved off it.
                if (oldValue != null && _forceDisposingUnusedInnerDialog) oldValue.Dispose();
            }
        }

        protected void ShowDialog(ViewModelBase viewModel)
        {
            InnerDialogViewModel = viewModel;
        }

        public bool ShowInnerDialog => InnerDialogViewModel != null;

        public virtual void Release() { }
        
        /// <summary>
        /// This only runs OnDispose, and there is no finalizer, so cleanup happens only on an
        /// explicit Dispose call.
        /// </summary>
        public void Dispose()
        {
            OnDispose();
        }

        protected virtual void OnDispose() { }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}

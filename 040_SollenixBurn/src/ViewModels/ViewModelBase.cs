namespace Sollenix.Burn.ViewModels
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Base for all wizard steps. It provides change notification with optional property-name
    /// checking, plus show, destroy, release and dispose hooks for subclasses.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        #region Fields

        private bool m_Active;

        #endregion

        #region Properties and indexers

        /// <summary>
        /// Gets a value indicating the caption of the view
        /// </summary>
        public abstract string DisplayName { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the view is active or not
        /// </summary>
        public bool Active
        {
            get { return this.m_Active; }
            set
            {
                // Raises Active on every set, even when the value is unchanged.
                this.m_Active = value;
                this.OnPropertyChanged("Active");
            }
        }

        #endregion

        #region INotifyPropertyChanged members

        [System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,
            // public, instance property on this object.
            if (string.IsNullOrEmpty(propertyName))
            {
                // WPF reads a null or empty name as "all properties changed", so it is always
                // accepted.
                return;
            }

            // TypeDescriptor looks the name up among this object's properties, which catches
            // misspelled names. When ThrowOnInvalidPropertyName is false, an unknown name passes
            // without effect.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }

        /// <summary>
        /// Returns whether an exception is thrown
        /// when an invalid property name is passed to the VerifyPropertyName method.
        /// The default value is false, but subclasses might
        /// override this property's getter to return true.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Verification runs first, so when throwing is enabled no handler ever receives an
            // unknown name.
            this.VerifyPropertyName(propertyName);

            // Copying the delegate keeps a handler removed on another thread from leaving null
            // between the check and the call.
            PropertyChangedEventHandler eh = this.PropertyChanged;
            if (eh != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                eh(this, e);
            }
        }

        #endregion

        #region Events handling

        /// <summary>
        /// Occurs when the view becomes visible
        /// </summary>
        public virtual void OnShowView() { }

        /// <summary>
        /// Occurs when the view get destroyed
        /// </summary>
        public virtual void OnDestroyView()
        {
            SollenixBootstrap.Instance.Logger.Message("Destroy view: {0}", DisplayName);
        }

        /// <summary>
        /// Releases resources of the view
        /// </summary>
        public virtual void Release()
        {
        }

        #endregion

        #region IDisposable members

        /// <summary>
        /// Invoke when the class is disposed
        /// </summary>
        public void Dispose()
        {
            // Only forwards to OnDispose, so subclasses put their cleanup there.
            this.OnDispose();
        }

        /// <summary>
        /// Dispose Implementation
        /// </summary>
        protected virtual void OnDispose() { }

        #endregion
    }
}

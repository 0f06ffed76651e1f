namespace SolleNix.Utils.Wpf
{
    using System;

    /// <summary>
    /// Base of the view models: property change notification and a display name.
    /// </summary>
    public abstract class ViewModelBase : AbstractNotifyPropertyChanged, IDisposable
    {
        public abstract string DisplayName { get; }

        public void Dispose()
        {
            OnDispose();
        }

        protected virtual void OnDispose()
        {
        }
    }
}
